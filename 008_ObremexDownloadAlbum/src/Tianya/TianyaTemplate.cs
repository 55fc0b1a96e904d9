/*
 * Describes the Tianya forum source, whose user input is a single post address, and creates a
 * TianyaSite bound to this template; every setting is fixed in the constructor.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.Tianya
{
    public class TianyaTemplate : Template
    {
        public TianyaTemplate()
        {
            Name = "天涯论坛";
            Number = "Tianya.BBS";
            Domain = "http://tieba.baidu.com";
            Remark = "支持天涯论坛单贴图片下载";
            UserInputText = "贴子地址：";
            HelpUrl = "http://www.helpsite.example/help.htm";
            CharSet = "utf-8";
            Type = TemplateType.Public;
        }

        public override Site CreateSiteInstance()
        {
            TianyaSite site = new TianyaSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
