using System;
using Obremex.CRM.Model.Dummy;

namespace Obremex.CRM.Model
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMOnline : Obremex.CRM.Model.Dummy.CRMOnline
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMOnline() : base() { }

    }
}
