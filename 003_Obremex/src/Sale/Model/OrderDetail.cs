using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class OrderDetail:Obremex.Sale.Model.Dummy.OrderDetail
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderDetail() : base() { }
    }
}
