/*
 * Describes a collect-type template for downloading a store's product images: the constructor sets
 * fixed metadata, one method creates a site bound to this template, and another shows a modal
 * settings form.
 */
using System;
using Obremex.Download.Core;
using System.Windows.Forms;

namespace Obremex.Download.Album.YiHaoDian
{
    public class YiHaoDianTemplate : Template
    {
        public YiHaoDianTemplate()
        {
            this.Name = "一号店";
            this.Number = "YiHaoDian";
            this.Domain = "http://v.YiHaoDian.com";
            this.Remark = "一号店商品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.SettingShowName = "设置";
            this.CharSet = "utf-8";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.Collect;
        }


        public override Site CreateSiteInstance()
        {
            // Each call returns a new site whose CurrentTemplate points back to this instance.
            YiHaoDianSite site = new YiHaoDianSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            YiHaoDianSettingForm settingForm = new YiHaoDianSettingForm();
            // ShowDialog blocks until the form closes, and its result is returned unchanged.
            return settingForm.ShowDialog();
        }
    }
}
