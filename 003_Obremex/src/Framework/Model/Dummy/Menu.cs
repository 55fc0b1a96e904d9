using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：菜单
    /// </summary>
    [Serializable]
    public class Menu : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 菜单名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 链接地址
        /// </summary>
        public string URL { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductID { get; set; }
        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID { get; set; }
        /// <summary>
        /// 级别：1开始
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 目标窗口：_blank,_self,
        /// </summary>
        public string Target { get; set; }
        /// <summary>
        /// 显示顺序：从小到大
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 是否在菜单上显示
        /// </summary>
        public int IsShow { get; set; }
        /// <summary>
        /// 是否有子菜单
        /// </summary>
        public int HasChild { get; set; }
        /// <summary>
        /// 权限编码（为空为无权限要求）
        /// </summary>
        public string RightCode { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 归属菜单分组,如果是菜单分组节点，则为Menu节点。
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public Menu()
            : base()
        {
        }
    }
}
