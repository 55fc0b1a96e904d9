using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：系统参数
    /// </summary>
    [Serializable]
    public class Setting : Obremex.Framework.Model.Dummy.Setting
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Setting() : base() { }
    }
}
