using System;
using Obremex.CRM.Model.Dummy;

namespace Obremex.CRM.Model
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMLicenseBindLog : Obremex.CRM.Model.Dummy.CRMLicenseBindLog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicenseBindLog() : base() { }
    }
}
