namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// 自定义模板中一个网页的变量：Variant 的各项，加上网页地址的模式、翻页地址和翻页中止模式。
    /// CustomTemplate 的 UrlTree 中每个节点的值是一个 PageVariant。
    /// </summary>
    public class PageVariant : Variant
    {
        /// <summary>
        /// Every field starts empty, so a new variant can be saved as it is.
        /// </summary>
        public PageVariant()
        {
            Name = DetachFrom = RangePattern = ValuePattern = DetachUrlJSScript = DetachUrlJSFunctionName = ValueReplace = Description = "";
            UrlPattern = AbortPattern = NextPageUrlFormat = "";
        }

        /// <summary>
        /// 网页地址的模式
        /// </summary>
        public string UrlPattern { get; set; }
        /// <summary>
        /// 翻页继续的标志：页面中有它的匹配时取下一页
        /// </summary>
        public string AbortPattern { get; set; }
        /// <summary>
        /// 下一页地址的格式
        /// </summary>
        public string NextPageUrlFormat { get; set; }
    }
}
