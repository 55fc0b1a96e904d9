/*
 * Describes the ArtStation site plugin for the download core. The constructor fills in the
 * template's labels, encoding and class names. CreateSiteInstance builds an ArtStationSite that is
 * tied back to this template.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.ArtStation
{
    public class ArtStationTemplate : Template
    {
        public ArtStationTemplate()
        {
            this.Type = TemplateType.Site;
            this.Name = "ArtStation";
            this.Number = "ArtStation";
            this.Domain = "ArtStation.com";
            this.CharSet = "utf-8";
            this.Remark = "支持按作者/喜欢/单相册地址下载";

            this.UserInputText = "地址：";
            this.UserInputTip = "输入用户首页、喜欢页、相册地址均可";
            this.ButtonShowName = "开始下载";
            this.HelpUrl = "";
            this.SettingShowName = "";

            // Multi-task is switched on here; the Picasa and pixiv templates never set it.
            this.EnabelMultiTask = true;
            this.TemplateClassName = "ArtStationTemplate";
            // These class names are plain strings, while CreateSiteInstance constructs
            // ArtStationSite directly.
            this.SiteClassName = "ArtStationSite";
        }

        public override Site CreateSiteInstance()
        {
            var site = new ArtStationSite();
            // Each call returns a new site linked to this same template object.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
