/*
 * Registers the Picasa site plugin. The constructor sets the name, encoding, domain and input
 * labels, and CreateSiteInstance returns a PicasaSite whose template is this instance.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album
{
    public class PicasaTemplate : Core.Template
    {
        public PicasaTemplate()
        {
            this.Name = "Picasa";
            this.Number = "Picasa";
            this.CharSet = "utf-8";
            this.Domain = "http://v.Picasa.com";
            this.Remark = "";
            this.UserInputText = "网站：";
            this.UserInputTip = "";
            this.SettingShowName = "";
            this.HelpUrl = "http://www.helpdesk.example/24.htm";
            this.Type = TemplateType.Site;
        }

        public override Core.Site CreateSiteInstance()
        {
            var site= new PicasaSite();
            // This overwrites the new PicasaTemplate that PicasaSite's constructor creates.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
