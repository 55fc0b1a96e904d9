using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：角色
    /// </summary>
    [Serializable]
    public class Role : Obremex.Framework.Model.Dummy.Role
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Role() : base() { }
    }
}
