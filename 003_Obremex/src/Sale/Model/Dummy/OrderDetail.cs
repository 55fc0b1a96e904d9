using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class OrderDetail : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 订单表头ID
        /// </summary>
        public int HeadId { get; set; }
        /// <summary>
        /// 物料ID
        /// </summary>
        public int MaterialId { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 物料型号
        /// </summary>
        public string MaterialModel { get; set; }
        /// <summary>
        /// 物料规格
        /// </summary>
        public string MaterialSpec { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderDetail() : base() { }
    }
}
