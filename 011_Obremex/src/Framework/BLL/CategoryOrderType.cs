using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    /// <summary>
    /// Chooses whether category entries are shown nested as a tree or flat.
    /// </summary>
    public enum CategoryOrderType
    {
        /// <summary>
                /// 树形
                /// </summary>
        Tree,
        /// <summary>
                /// 列表
                /// </summary>
        List
    }
}
