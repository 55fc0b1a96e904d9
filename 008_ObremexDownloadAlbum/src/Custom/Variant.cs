namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// Plain data holder for one variable of a custom album rule; every property is a settable
    /// string with no validation here, so any of them, patterns and script included, may be null
    /// until assigned.
    /// </summary>
    public class Variant
    {
        /// <summary>
        /// 变量名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 变量来源
        /// </summary>
        public string DetachFrom { get; set; }
        /// <summary>
        /// 变量模式
        /// </summary>
        public string RangePattern { get; set; }
        /// <summary>
        /// 变量值的模式
        /// </summary>
        public string ValuePattern { get; set; }
        /// <summary>
        /// 脚本
        /// </summary>
        public string DetachUrlJSScript { get; set; }
        /// <summary>
        /// 脚本方法
        /// </summary>
        public string DetachUrlJSFunctionName { get; set; }
        /// <summary>
        /// 替代方案
        /// </summary>
        public string ValueReplace { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        
    }
}
