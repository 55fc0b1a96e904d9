using Obremex.Download.Core;

namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// 简易模板：不用配置，下载网页中的全部图片（img 的 src）。CustomSite 没有模板时用它。
    /// </summary>
    public class EasyTemplate : CustomTemplate
    {
        /// <summary>
        /// With no settings, this template finds images by a single regex on the page.
        /// </summary>
        public EasyTemplate()
        {
            this.Name = "简易模板";
            this.Number = "UserDefine.Easy";
            this.SettingShowName = "";
            this.Type = TemplateType.Custom;

            PageVariant variant = new PageVariant();
            variant.Name = "图片";
            // This matches the src value in a quoted attribute of an img tag. For `<img class="a"
            // src='x.png'>` the value is x.png. An unquoted src is not matched.
            variant.ValuePattern = "(?<=<img[^>]+src=[\"']).*?(?=[\"'])";
            this.UrlTree.AddChild(variant.Name, variant.Name, variant);
        }
    }
}
