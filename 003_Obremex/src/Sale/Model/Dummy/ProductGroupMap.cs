using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 对象: ProductGroupMap（产品组关系）
    /// </summary>
    [Serializable]
	public class ProductGroupMap:Obremex.CommonLib.Architecture.ModelObject
	{
        /// <summary>
        /// 产品组Id
        /// </summary>
		public  int GroupId{get; set;}
        /// <summary>
        /// 产品Id
        /// </summary>
		public  int ProductId{get; set;}

        /// <summary>
        /// 构造函数
        /// </summary>
		public ProductGroupMap():base(){}
	}
}
