using System;
using Obremex.CRM.Model.Dummy;

namespace Obremex.CRM.Model
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMTradeOrder : Obremex.CRM.Model.Dummy.CRMTradeOrder
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMTradeOrder() : base() { }

    }
}
