/*
 * Describes one album download source by setting the base template's properties in its
 * constructor, and acts as a factory that hands out WSYSite objects linked to this template.
 */
using System;

namespace Obremex.Download.Album.WSY
{
    public class WSYTemplate : Obremex.Download.Core.Template
    {
        public WSYTemplate()
        {
            Name = "网商园";
            Number = "WSY";
            Domain = "http://v.JD.com";
            Remark = "支持单品图片下载";
            UserInputText = "商品地址：";
            HelpUrl = "http://www.downloader.example/help.htm";
            SettingShowName = "";
            EnabelMultiTask = true;
            CharSet = "utf-8";
            Type = Obremex.Download.Core.TemplateType.相册;
        }

        public override Obremex.Download.Core.Site CreateSiteInstance()
        {
            WSYSite template = new WSYSite();
            // Each call builds a fresh site; assigning CurrentTemplate ties the new site back to
            // the template that created it.
            template.CurrentTemplate = this;
            return template;
        }
    }
}
