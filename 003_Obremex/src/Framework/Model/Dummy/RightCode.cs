using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：权限编码
    /// </summary>
    [Serializable]
    public class RightCode : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 权限编号（systemName[2位].bizCode[前2级3位/节点]
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 所属权限分组（菜单分组）编码
        /// </summary>
        public string GroupNumber { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RightCode()
            : base()
        {
        }
    }
}
