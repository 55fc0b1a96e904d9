/*
 * Describes the Mogujie download source to the download framework. The constructor fills in the
 * display text, charset and multi-task flag. CreateSiteInstance builds a MogujieSite tied to this
 * template. CallSetting opens a SettingForm as a modal dialog and passes its result back.
 */
namespace Obremex.Download.Album.Mogujie
{
    #region Namespaces

    using System;
    using Obremex.Download.Core;
    using System.Web;
    using System.Windows.Forms;
    using Obremex.Download.Album.JD;

    #endregion

    public class MogujieTemplate : Template
    {
        public MogujieTemplate()
        {
            this.Name = "蘑菇街";
            this.Number = "Mogujie";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.UserInputTip = "支持单个商品地址下载，可下载主图、详情、SKU";
            this.ButtonShowName = "开始下载";
            this.HelpUrl = "http://www.help-site.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            this.CharSet = "utf-8";
            this.Type = TemplateType.TaoBao;
        }

        public override Site CreateSiteInstance()
        {
            MogujieSite site = new MogujieSite();
            // Each call returns a new site whose CurrentTemplate points back to this template
            // instance.
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            SettingForm form = new SettingForm();
            // ShowDialog blocks until the form closes, then the caller gets the form's
            // DialogResult.
            return form.ShowDialog();
        }
    }
}
