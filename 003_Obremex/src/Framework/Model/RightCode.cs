using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：权限编码
    /// </summary>
    [Serializable]
    public class RightCode : Obremex.Framework.Model.Dummy.RightCode
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RightCode() : base() { }

    }
}
