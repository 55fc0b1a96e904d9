using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMMoneyHistory : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 业务代码
        /// </summary>
        public string BizCode { get; set; }
        /// <summary>
        /// 业务ID
        /// </summary>
        public string BizId { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMMoneyHistory() : base() { }
    }
}
