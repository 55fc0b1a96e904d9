using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 对象: ProductGroupMap（产品组关系）
    /// </summary>
    [Serializable]
	public class ProductGroupMap:Obremex.Sale.Model.Dummy.ProductGroupMap
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public ProductGroupMap():base(){}
	}
}
