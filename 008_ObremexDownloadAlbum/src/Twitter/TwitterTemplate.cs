/*
 * Template for the Twitter photo site, setting display strings, help page and PhotoSite type;
 * unlike the Tumblr template it assigns no Domain. CreateSiteInstance returns a TwitterSite that
 * points back to this template.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.Twitter
{
    public class TwitterTemplate : Template
    {
        public TwitterTemplate()
        {
            this.ButtonShowName = "开始";
            this.Name = "Twitter";
            this.Number = "Twitter";
            this.Remark = "输入用户首页，下载全部图片";
            this.UserInputText = "用户首页：";
            this.UserInputTip = "输入用户首页地址，必须开vpn";
            this.SettingShowName = "";
            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.Type = TemplateType.PhotoSite;
        }

        public override Site CreateSiteInstance()
        {
            var instance = new TwitterSite();
            instance.CurrentTemplate = this;
            return instance;
        }
    }

}
