using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：部门
    /// </summary>
    [Serializable]
    public class Department : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 上级部门
        /// </summary>
        public int ParentID { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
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
        public Department()
            : base()
        {
        }
    }
}
