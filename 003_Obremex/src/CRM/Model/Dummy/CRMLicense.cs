using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMLicense : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 推荐人ID
        /// </summary>
        public int AgentUserId { get; set; }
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
        /// 期限编码
        /// </summary>
        public string PeriodNumber { get; set; }
        /// <summary>
        /// 期限名称
        /// </summary>
        public string PeriodName { get; set; }

        /// <summary>
        /// 模块名
        /// </summary>
        public string ModuleName { get; set; }
        /// <summary>
        /// 模块号
        /// </summary>
        public string ModuleNumber { get; set; }

        /// <summary>
        /// 有效年限
        /// </summary>
        public int PeriodCount { get; set; }
        /// <summary>
        /// 生效日期
        /// </summary>
        public System.DateTime EffectDate { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime ExpireDate { get; set; }
        /// <summary>
        /// 允许在线数
        /// </summary>
        public int OnlineCount { get; set; }
        /// <summary>
        /// 允许绑定数
        /// </summary>
        public int BindCount { get; set; }
        /// <summary>
        /// 订单来源
        /// </summary>
        public string OrderFrom { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// 禁用
        /// </summary>
        public int Disable { get; set; }
        /// <summary>
        /// 许可证状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicense() : base() { }
    }
}
