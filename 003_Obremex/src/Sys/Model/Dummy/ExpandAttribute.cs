using System;

namespace Obremex.Sys.Model.Dummy
{
    /// <summary>
    /// 数据模型：扩展属性
    /// </summary>
    [Serializable]
    public class ExpandAttribute : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 业务代码
        /// </summary>
        public string BizCode { get; set; }
        /// <summary>
        /// 属性名
        /// </summary>
        public string AttributeName { get; set; }
        /// <summary>
        /// 显示名
        /// </summary>
        public string ShowName { get; set; }
        /// <summary>
        /// 描述,格式：控件名|下拉框控件类型|值1:显示名1,值2:显示名2,值3:显示名3……
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 键名
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExpandAttribute()
            : base()
        {
        }
    }
}
