using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：扩展属性
    /// </summary>
    [Serializable]
    public class ExpandSetting : Obremex.Framework.Model.Dummy.ExpandSetting
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpandSetting() : base() { }
    }
}
