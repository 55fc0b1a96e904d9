using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：扩展属性
    /// </summary>
     [Serializable]
    public class ExpandSetting : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 属性标识
        /// </summary>
        public string AttributeKey { get; set; }
        /// <summary>
        /// 业务主表ID
        /// </summary>
        public int BizID { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpandSetting()
            : base()
        {
        }
    }
}
