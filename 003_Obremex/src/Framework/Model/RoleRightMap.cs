using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：角色权限对应关系
    /// </summary>
    [Serializable]
    public class RoleRightMap : Obremex.Framework.Model.Dummy.RoleRightMap
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RoleRightMap() : base() { }
    }
}
