/*
 * Describes the Houzz download template: the constructor fills in the labels, help link, charset
 * and multi-task flag that the host app shows and uses. CreateSiteInstance gives each download job
 * its own HouzzSite tied back to this template. CallSetting opens a modal settings form.
 */
using System;
using Obremex.Download.Core;
using System.Windows.Forms;
using Obremex.Download.Album.JD;
using Obremex.CommonLib.App;
namespace Obremex.Download.Album.Houzz
{
    public class HouzzTemplate:Obremex.Download.Core.Template
    {
        public HouzzTemplate()
        {
            this.Name = "Houzz";
            this.Number = "Houzz";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";

            this.UserInputText = "商品地址：";
            this.UserInputTip = "输入商品地址";
            this.ButtonShowName = "开始下载";
            this.HelpUrl = "http://www.helpsite.example/help.htm";

            this.SettingShowName = "";
            this.EnabelMultiTask = true;

            this.CharSet = "UTF-8";
            this.Type = TemplateType.Site;
        }

        public override Site CreateSiteInstance()
        {
            // The HouzzSite constructor installs a new HouzzTemplate, so the next line replaces it
            // with this instance and keeps this template's settings.
            HouzzSite site = new HouzzSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            SettingForm form = new SettingForm();
            return form.ShowDialog();
        }
    }
}
