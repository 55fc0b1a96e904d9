using System;

namespace Obremex.SCM.Model.Dummy
{
    /// <summary>
    /// 数据模型：SCM模块
    /// </summary>
    [Serializable]
    public class SCMMaterial : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 物料名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 物料号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 类目ID
        /// </summary>
        public int CategoryID { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        public decimal SalePrice { get; set; }
        /// <summary>
        /// 采购价
        /// </summary>
        public decimal PurchasePrice { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 规格型号
        /// </summary>
        public string Specification { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 上架日期
        /// </summary>
        public DateTime LaunchTime { get; set; }
        /// <summary>
        /// 是否允许销售
        /// </summary>
        public int IsAllowSale { get; set; }
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword { get; set; }
        /// <summary>
        /// 销售类型
        /// </summary>
        public string SaleType { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public SCMMaterial() : base() { }

    }
}
