using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：角色权限对应关系
    /// </summary>
    [Serializable]
    public class RoleRightMap : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleID { get; set; }
        /// <summary>
        /// 权限ID
        /// </summary>
        public int RightCodeID { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RoleRightMap()
            : base()
        {
        }
    }
}
