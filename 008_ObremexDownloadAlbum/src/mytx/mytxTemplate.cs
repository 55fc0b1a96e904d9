/*
 * Registers the mytx photo source with the download core. The constructor fills in the settings
 * the core reads, CreateSiteInstance returns a site bound to this template, and CallSetting shows
 * the mytx settings dialog modally.
 */
using Obremex.Download.Core;
using System;
using System.Windows.Forms;

namespace Obremex.Download.Album.mytx
{
    public class mytxTemplate : Template
    {
        public mytxTemplate()
        {
            Name = "母婴天下";
            Number = "mytx";
            Domain = "http://www.mytx.com/";

            CharSet = "utf-8";
            Remark = "母婴产品图片下载";
            UserInputText = "产品地址：";
            HelpUrl = "http://www.downloader-help.example/9.htm";

            SettingShowName = "";
            EnabelMultiTask = true;
            Type = TemplateType.Photo;

            

            LoginFlag = "_ga";

        }

        public override Site CreateSiteInstance()
        {
            mytxSite site = new mytxSite();
            // Gives the new site this template instance.
            site.CurrentTemplate = this;
            return site;
        }
        public override DialogResult CallSetting()
        {
            mytxSettingForm frmSetting = new mytxSettingForm();
            return frmSetting.ShowDialog();
        }
    }


}
