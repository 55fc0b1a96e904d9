using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：角色用户对应关系
    /// </summary>
    [Serializable]
    public class RoleUserMap : Obremex.Framework.Model.Dummy.RoleUserMap
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RoleUserMap() : base() { }
    }
}
