/*
 * Configures the pixiv site plugin for the download core and creates its PixivSite. Each new site
 * is bound to this template, so the site can reach these settings.
 */
using System;
using Obremex.Download.Core;
using Obremex.Framework.Plugin;
using System.Windows.Forms;
using Obremex.Download.Engine;
using Newtonsoft.Json;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;

namespace Obremex.Download.Album.Pixiv
{
    public class PixivTemplate : Core.Template
    {
        public PixivTemplate()
        {
            this.Name = "pixiv";
            this.Number = "pixiv";
            this.Remark = "支持单相册下载";
            this.UserInputText = "相册地址：";
            this.UserInputTip = "输入用户首页、相册地址均可";
            this.HelpUrl = "http://www.helpdesk.example/help.htm";
            this.Type = TemplateType.Site;

            // Only this template sets DownloadIsUseRequest. It also leaves CharSet and Domain
            // unset, unlike the other templates here.
            this.DownloadIsUseRequest = true;
        }

        public override Core.Site CreateSiteInstance()
        {
            var site = new PixivSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
