using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：菜单
    /// </summary>
    [Serializable]
    public class Menu : Obremex.Framework.Model.Dummy.Menu
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Menu() : base() { }
    }
}
