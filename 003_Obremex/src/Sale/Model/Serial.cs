using System;
using Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.Model
{
    /// <summary>
    /// 对象: Serial（产品系列）
    /// </summary>
    [Serializable]
	public class Serial:Obremex.Sale.Model.Dummy.Serial
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Serial():base(){}
	}
}
