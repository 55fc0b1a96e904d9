/*
 * Defines a template with its display settings and a factory that gives each new WishSite this
 * same template instance.
 */
using System;
using Obremex.Download.Core;
using Gather;
using Gather.Model;
using Gather.Model.Entity.IList;
using Obremex.Gather;
using Gather.Core;
using Obremex.CommonLib.Util;
using Obremex.CommonLib;

namespace Obremex.Download.Album.Wish
{
    // 父类是 SiteContainer，还是 Site
    public class WishTemplate : Template
    {
        public WishTemplate()
		{
            this.Name = "Wish";
            this.Number = "Wish";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.help-center.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            this.CharSet = "UTF-8";
            this.Type = TemplateType.Site;

		}

        public override Site CreateSiteInstance()
        {
            // Setting CurrentTemplate to this instance makes the site use these settings.
            WishSite site = new WishSite();
            site.CurrentTemplate = this;
            return site;
        }

    }
}
