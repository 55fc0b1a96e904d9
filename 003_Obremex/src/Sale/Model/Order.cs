using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class Order:Obremex.Sale.Model.Dummy.Order
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Order() : base() { }
    }
}
