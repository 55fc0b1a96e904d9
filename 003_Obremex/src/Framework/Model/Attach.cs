using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 对象: Attach（附件）
    /// </summary>
    [Serializable]
	public class Attach:Obremex.Framework.Model.Dummy.Attach
	{
        /// <summary>
        /// 构造函数
        /// </summary>
		public Attach():base(){}
	}
}
