using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class PriceSetting : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductNumber { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 系列编码
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 系列名称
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
        /// 允许使用年限数
        /// </summary>
        public int PeriodCount { get; set; }
        /// <summary>
        /// 允许在线数
        /// </summary>
        public int OnlineCount { get; set; }
        /// <summary>
        /// 允许绑定数(允许同时使用所有许可证的总数)
        /// </summary>
        public int BindCount { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 适用范围
        /// </summary>
        public string Usage { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 扩展属性1
        /// </summary>
        public string ExtendValue1 { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PriceSetting()
            : base()
        {
        }
    }
}
