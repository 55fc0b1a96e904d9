using System;

namespace Obremex.Sale.Model.Dummy
{
    /// <summary>
    /// 对象: Product（产品）
    /// </summary>
    [Serializable]
	public class Product:Obremex.CommonLib.Architecture.ModelObject
	{
        /// <summary>
        /// 名称
        /// </summary>
		public  string Name{get; set;}
        /// <summary>
        /// 显示名称
        /// </summary>
		public  string ShowName{get; set;}
        /// <summary>
        /// 编码
        /// </summary>
		public  string Number{get; set;}
        /// <summary>
        /// 描述
        /// </summary>
		public  string Description{get; set;}
        /// <summary>
        /// 关键字
        /// </summary>
		public  string Keywords{get; set;}
        /// <summary>
        /// 排序
        /// </summary>
		public  int Order{get; set;}
        /// <summary>
        /// 备注
        /// </summary>
		public  string Remark{get; set;}

        /// <summary>
        /// 构造函数
        /// </summary>
		public Product():base(){}
	}
}
