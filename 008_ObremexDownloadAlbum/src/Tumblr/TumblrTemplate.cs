/*
 * Describes the Tumblr entry for the user interface: its display strings, help page, PhotoSite
 * type and the tumblr.com domain. CreateSiteInstance is the factory that turns the template into a
 * working TumblrSite.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.Tumblr
{
    public class TumblrTemplate : Template
    {
        public TumblrTemplate()
        {
            this.ButtonShowName = "开始";
            this.Name = "Tumblr";
            this.Number = "Tumblr";
            this.Remark = "输入用户首页，下载全部图片";
            this.UserInputText = "用户首页：";
            this.UserInputTip = "输入用户首页地址";
            this.SettingShowName = "";
            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.Type = TemplateType.PhotoSite;
            this.Domain = "tumblr.com";
        }

        /// <summary>
        /// The new site's CurrentTemplate is set to this instance, so the site reads its settings
        /// from the template that created it.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            var instance = new TumblrSite();
            instance.CurrentTemplate = this;
            return instance;
        }
    }
}
