using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMSoftDog : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 硬件ID
        /// </summary>
        public string HardwareId { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineCode { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 产品名
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 系列编号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 系列名
        /// </summary>
        public string SerialName { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public string OrderFrom { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// 提交日
        /// </summary>
        public DateTime PostTime { get; set; }
        /// <summary>
        /// 禁用
        /// </summary>
        public int Disable { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMSoftDog() : base() { }
    }
}
