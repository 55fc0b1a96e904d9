using System;

namespace Obremex.Sys.Model.Dummy
{
    /// <summary>
    /// 数据模型：数据字典
    /// </summary>
    [Serializable]
    public class Dictionary : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 所属产品
        /// </summary>
        public int ProductID { get; set; }
        /// <summary>
        /// 业务编码
        /// </summary>
        public string BizCode { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 属性1
        /// </summary>
        public string Attribute1 { get; set; }
        /// <summary>
        /// 属性2
        /// </summary>
        public string Attribute2 { get; set; }
        /// <summary>
        /// 属性3
        /// </summary>
        public string Attribute3 { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Dictionary()
            : base()
        {
        }
    }
}
