using System;
using Obremex.Sys.Model.Dummy;

namespace Obremex.Sys.Model
{
    /// <summary>
    /// 对象: 数据模型：扩展属性
    /// </summary>
    [Serializable]
    public class ExpandAttribute : Obremex.Sys.Model.Dummy.ExpandAttribute
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpandAttribute() : base() { }
    }
}
