using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 对象: ProductGroup（产品组）
    /// </summary>
    [Serializable]
	public class ProductGroup:Obremex.CommonLib.Architecture.ModelObject
	{
        /// <summary>
        /// 名称（必须确保唯一）
        /// </summary>
		public  string Name{get; set;}
        /// <summary>
        /// 备注
        /// </summary>
		public  string Remark{get; set;}

        /// <summary>
        /// 构造函数
        /// </summary>
		public ProductGroup():base(){}
	}
}
