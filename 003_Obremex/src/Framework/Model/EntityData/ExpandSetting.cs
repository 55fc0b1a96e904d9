using System;

namespace Obremex.Framework.Model.EntityData
{
    /// <summary>
    /// 数据模型：扩展属性
    /// </summary>
    [Serializable]
    public class ExpandSetting
    {
        /// <summary>
        /// 扩展属性名
        /// </summary>
        public string AttributeName { get; set; }
        /// <summary>
        /// 扩展属性值
        /// </summary>
        public string AttributeValue { get; set; }
        /// <summary>
        /// 扩展属性描述
        /// </summary>
        public string AttributeDescription { get; set; }
    }
}
