/*
 * Defines a template that registers its site type, with its display settings, and whose
 * CreateSiteInstance returns a SuningSite bound to that same template instance.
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

namespace Obremex.Download.Album.SuNing
{
    // 父类是 SiteContainer，还是 Site
    public class SuNingTemplate : Template
    {
        public SuNingTemplate()
		{
            this.Name = "苏宁易购";
            this.Number = "SuNing";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.help-center.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            // This charset is written in lower case, unlike the "UTF-8" in the other templates
            // here.
            this.CharSet = "utf-8";
            this.Type = TemplateType.Site;

		}

        public override Site CreateSiteInstance()
        {
            // The site gets this instance as its template, so it uses this charset and name.
            SuningSite site = new SuningSite();
            site.CurrentTemplate = this;
            return site;
        }

    }
}
