using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：分类信息
    /// </summary>
    [Serializable]
    public class Category : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 业务编码
        /// </summary>
        public string BizCode { get; set; }
        /// <summary>
        /// 编号（以点分隔的路径，如 01.02.03）
        /// </summary>
        public string Number { get; set; }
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
        /// 级别
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 所属机构
        /// </summary>
        public int OrgId { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Category()
            : base()
        {
        }
    }
}
