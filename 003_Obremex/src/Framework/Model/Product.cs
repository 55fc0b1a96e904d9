using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 对象: Product（产品）
    /// </summary>
    [Serializable]
	public class Product : Obremex.Framework.Model.Dummy.Product
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Product():base(){}
	}
}
