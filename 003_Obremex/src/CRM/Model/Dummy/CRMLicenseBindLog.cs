using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMLicenseBindLog : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 绑定机器码
        /// </summary>
        public string MachineCode { get; set; }
        /// <summary>
        /// 原绑定机器二次校验码类型：0版本兼容校验码(如硬盘序列号) 1 一阶指纹校验码 2 二阶指纹校验码...
        /// </summary>
        public string OrgMCType { get; set; }
        /// <summary>
        /// 原绑定机器二次校验码
        /// </summary>
        public string OrgMCCode { get; set; }
        /// <summary>
        /// 产品包ID
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 系列编号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 许可证号
        /// </summary>
        public string LicenseCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OpTime { get; set; }
        /// <summary>
        /// 操作者所在的IP
        /// </summary>
        public string OpIp { get; set; }
        /// <summary>
        /// 操作人（可以为用户登录名或ID）
        /// </summary>
        public string OpMan { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicenseBindLog() : base() { }
    }
}
