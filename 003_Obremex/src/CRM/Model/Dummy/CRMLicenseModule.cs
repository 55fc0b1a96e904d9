using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMLicenseModule : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// LicenseId
        /// </summary>
        public int LicenseId { get; set; }
        /// <summary>
        /// 模块Id
        /// </summary>
        public int ModuleId { get; set; }
        /// <summary>
        /// 模块名
        /// </summary>
        public string ModuleName { get; set; }
        /// <summary>
        /// 模块号
        /// </summary>
        public string ModuleNumber { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicenseModule() : base() { }
    }
}
