/*
 * Registers the auction-site source. The constructor sets its display name, identifier, domain,
 * remark, input label and help link, and turns on multi-task runs and request-based downloads.
 * CreateSiteInstance returns a SothebysSite tied to this instance, replacing the template that the
 * site's constructor creates.
 */
namespace Obremex.Download.Album.Others
{
    using System;
    using Obremex.Download.Core;

    public class SothebysTemplate : Template
    {
        public SothebysTemplate()
        {
            this.Name = "苏富比(Sothebys)";
            this.Number = "Sothebys";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "支持用户首页、优美专辑批量下载";
            this.UserInputText = "专辑地址：";
            this.HelpUrl = "http://www.helpsite.example/20.htm";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.专辑;
            this.DownloadIsUseRequest = true;
        }

        public override Core.Site CreateSiteInstance()
        {
            SothebysSite c = new SothebysSite();
            c.CurrentTemplate = this;
            return c;
        }
    }

}
