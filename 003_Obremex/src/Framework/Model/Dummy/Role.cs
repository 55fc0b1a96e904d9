using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：角色
    /// </summary>
    [Serializable]
    public class Role : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 所属机构
        /// </summary>
        public int OrgID { get; set; }
        /// <summary>
        /// 所属分组编码（根角色为空）
        /// </summary>
        public string GroupNumber { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Role()
            : base()
        {
        }
    }
}
