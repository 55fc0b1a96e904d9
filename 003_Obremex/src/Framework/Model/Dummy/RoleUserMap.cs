using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：角色用户对应关系
    /// </summary>
    [Serializable]
    public class RoleUserMap : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleID { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RoleUserMap()
            : base()
        {
        }
    }
}
