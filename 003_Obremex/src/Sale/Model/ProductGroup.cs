using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 对象: ProductGroup（产品组）
    /// </summary>
    [Serializable]
	public class ProductGroup:Obremex.Sale.Model.Dummy.ProductGroup
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public ProductGroup():base(){}
	}
}
