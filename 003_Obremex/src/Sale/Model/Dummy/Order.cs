using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class Order : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Order()
            : base()
        {
            // Every string field starts as an empty string, so code reading a new order before it
            // is filled gets "" rather than null.
            Number = "";
            // OrderTime starts at DateTime.MinValue, which marks an order whose time has not been
            // set; the int and decimal fields keep their default of zero.
            OrderTime = DateTime.MinValue;
            OrderFrom = "";
            LoginName = "";
            ModuleName = "";
            ModuleCode = "";
            TaxpayerName = "";
            TaxpayerNumber = "";
            TaxpayerAddress = "";
            TaxpayerAccount = "";
            ReceiverName = "";
            ReceiverPhone = "";
            ReceiverAddress = "";
            Status = "";
            Remark = "";
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime OrderTime { get; set; }
        /// <summary>
        /// 来源
        /// </summary>
        public string OrderFrom { get; set; }
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 推荐人ID
        /// </summary>
        public int AgentUserId { get; set; }
        /// <summary>
        /// 价格设置ID
        /// </summary>
        public int PriceSettingId { get; set; }
        /// <summary>
        /// 软件名称
        /// </summary>
        public string ModuleName { get; set; }
        /// <summary>
        /// 软件编号
        /// </summary>
        public string ModuleCode { get; set; }
        /// <summary>
        /// 使用年限
        /// </summary>
        public int PeriodCount { get; set; }
        /// <summary>
        /// 在线数
        /// </summary>
        public int OnlineCount { get; set; }
        /// <summary>
        /// 总额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 是否开发票
        /// </summary>
        public int IsNeedInvoice { get; set; }
        /// <summary>
        /// 纳税人/发票抬头
        /// </summary>
        public string TaxpayerName { get; set; }
        /// <summary>
        /// 税号
        /// </summary>
        public string TaxpayerNumber { get; set; }
        /// <summary>
        /// 纳税人地址
        /// </summary>
        public string TaxpayerAddress { get; set; }
        /// <summary>
        /// 纳税人账号
        /// </summary>
        public string TaxpayerAccount { get; set; }
        /// <summary>
        /// 税额
        /// </summary>
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// 是否需要邮寄
        /// </summary>
        public int IsNeedExpress { get; set; }
        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string ReceiverName { get; set; }
        /// <summary>
        /// 收货人手机号
        /// </summary>
        public string ReceiverPhone { get; set; }
        /// <summary>
        /// 收货人地址
        /// </summary>
        public string ReceiverAddress { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
