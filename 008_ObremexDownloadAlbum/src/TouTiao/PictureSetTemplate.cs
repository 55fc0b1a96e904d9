/*
 * Describes the Toutiao picture-set source with its display name, key, charset, prompt and help
 * page. CreateSiteInstance makes a PictureSetSite and links it back to this template instance.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.TouTiao
{
    public class PictureSetTemplate : Template
    {
        public PictureSetTemplate()
        {
            Name = "今日头条";
            Number = "TouTiao.PictureSet";
            CharSet = "utf-8";
            Domain = "http://user.qzone.qq.com";
            Remark = "下载头条文字图片";
            UserInputText = "文章地址：";
            HelpUrl = "http://www.helpsite.example/13.htm";
            Type = TemplateType.Public;
        }

        public override Site CreateSiteInstance()
        {
            PictureSetSite site = new PictureSetSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
