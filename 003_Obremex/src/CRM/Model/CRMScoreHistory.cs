using System;
using Obremex.CRM.Model.Dummy;

namespace Obremex.CRM.Model
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMScoreHistory : Obremex.CRM.Model.Dummy.CRMScoreHistory
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMScoreHistory() : base() { }

    }
}
