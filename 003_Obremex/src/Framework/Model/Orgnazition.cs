using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 对象: Orgnazition（机构）
    /// </summary>
    [Serializable]
	public class Orgnazition : Obremex.Framework.Model.Dummy.Orgnazition
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Orgnazition():base(){}
	}
}
