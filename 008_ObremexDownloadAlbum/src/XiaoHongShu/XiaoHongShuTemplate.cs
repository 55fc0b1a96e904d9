/*
 * Template for this photo site, setting its display strings, UTF-8 character set, domain, help
 * page and PhotoSite type. CreateSiteInstance returns a XiaoHongShuSite tied to this template.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.XiaoHongShu
{
    public class XiaoHongShuTemplate : Template
    {
        public XiaoHongShuTemplate()
        {
            this.Name = "小红书";
            this.Number = "XiaoHongShu";
            this.Domain = "http://v.XiaoHongShu.com";
            this.Remark = "支持单帖下载";
            this.UserInputText = "地址：";
            // The site's page and JSON requests read this charset through CurrentTemplate.CharSet.
            this.CharSet = "utf-8";
            this.UserInputTip = "输入地址";
            this.HelpUrl = "http://www.manualsite.example/14.htm";
            this.Type = TemplateType.PhotoSite;
        }

        /// <summary>
        /// Replaces the template that the XiaoHongShuSite constructor made for itself, so the site
        /// uses this configured instance.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            var instance = new XiaoHongShuSite();
            instance.CurrentTemplate = this;
            return instance;
        }
    }
}
