/*
 * Price model that defaults ExtendValue1 to an empty string and offers Clone, which builds a new
 * instance setting only the fifteen properties of the base price model.
 */
using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 数据模型：销售主模块
    /// </summary>
    [Serializable]
    public class PriceSetting:Obremex.Sale.Model.Dummy.PriceSetting
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PriceSetting() : base()
        {
            // No other property of this type gets a default here.
            ExtendValue1 = "";
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public PriceSetting Clone()
        {
            // The new object's constructor runs first, so its empty ExtendValue1 is then
            // overwritten by the source's value, even when that is null.
            PriceSetting price = new PriceSetting(){
                BindCount = BindCount,
                Description = Description,
                ExtendValue1 = ExtendValue1,
                Name = Name,
                OnlineCount = OnlineCount,
                Order = Order,
                PeriodCount = PeriodCount,
                PeriodName = PeriodName,
                PeriodNumber = PeriodNumber,
                Price = Price,
                ProductName = ProductName,
                ProductNumber = ProductNumber,
                SerialName = SerialName,
                SerialNumber = SerialNumber,
                Usage = Usage
            };
            return price;
        }
    }
}
