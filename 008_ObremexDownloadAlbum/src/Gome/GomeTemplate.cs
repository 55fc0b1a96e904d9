/*
 * Defines a template that creates a GomeSite bound to itself and, unlike the other templates here,
 * gives a non-empty settings label and overrides CallSetting to open a settings dialog.
 */
using System;
using Obremex.Download.Core;
using Gather;
using Gather.Model;
using Gather.Model.Entity.IList;
using Obremex.Gather;
using Gather.Core;
using Obremex.CommonLib.Util;
using Obremex.CommonLib.App;

namespace Obremex.Download.Album.Gome
{
    // 父类是 SiteContainer，还是 Site
    public class GomeTemplate : Template
    {
        public GomeTemplate()
        {
            this.Name = "国美";
            this.Number = "Gome";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.help-center.example/help.htm";
            this.SettingShowName = "设置";
            this.EnabelMultiTask = true;
            this.CharSet = "UTF-8";
            this.Type = TemplateType.Site;

        }

        public override Site CreateSiteInstance()
        {
            // Binding this instance gives the site this template's charset and name.
            GomeSite site = new GomeSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override System.Windows.Forms.DialogResult CallSetting()
        {
            // The form gets this template and is shown modally; its DialogResult is returned to
            // the caller.
            AISettingForm frm = new AISettingForm(this);
            return frm.ShowDialog();
        }
    }
}
