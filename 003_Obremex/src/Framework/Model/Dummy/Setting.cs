using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：系统参数
    /// </summary>
    [Serializable]
    public class Setting : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 所属机构
        /// </summary>
        public int OrgID { get; set; }
        /// <summary>
        /// 键
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 所属产品
        /// </summary>
        public int ProductID { get; set; }
        /// <summary>
        /// 分类业务编码
        /// </summary>
        public string CategoryBizCode { get; set; }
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
        public Setting()
            : base()
        {
        }
    }
}
