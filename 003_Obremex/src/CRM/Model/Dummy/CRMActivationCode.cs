using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMActivationCode : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 代理商ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 授权产品Code
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 授权码
        /// </summary>
        public string ActivationCode { get; set; }
        /// <summary>
        /// 生成时间
        /// </summary>
        public DateTime GenerateTime { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMActivationCode() : base() { }
    }
}
