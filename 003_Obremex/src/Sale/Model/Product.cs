using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 对象: Product（产品）
    /// </summary>
    [Serializable]
	public class Product:Obremex.Sale.Model.Dummy.Product
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Product():base(){}
	}
}
