using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMTradeOrder : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 业务来源名
        /// </summary>
        public string FromName { get; set; }
        /// <summary>
        /// 业务来源ID（用户ID、订单ID等，用于定位业务来源）
        /// </summary>
        public string FromId { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime BizTime { get; set; }
        /// <summary>
        /// 操作人ID
        /// </summary>
        public int OpUserId { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OpTime { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal BizAmount { get; set; }
        /// <summary>
        /// 已结算金额
        /// </summary>
        public decimal SettleAmount { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal BalanceAmount { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMTradeOrder() : base() { }
    }
}
