/*
 * Sets up a template for 1688.com with GBK decoding, multitask and request-based downloading,
 * typed as album images; CreateSiteInstance yields a site linked back to this template, and
 * CallSetting opens a modal settings dialog.
 */
using System;
using System.Windows.Forms;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Alibaba
{
    public class AlibabaTemplate : Template
    {
        public AlibabaTemplate()
            : base()
        {

            this.Name = "阿里产品、相册(1688)-即将废弃";
            this.Number = "Alibaba.CN";
            this.Domain = "1688.com";
            this.CharSet = "gbk";
            this.Remark = "公司相册、整店、分类、单品";
            this.UserInputText = "产品地址：";
            this.HelpUrl = "http://www.helpsite.example/10.htm";
            this.SettingShowName = "设置";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.专辑图片;
            this.DownloadIsUseRequest = true;
            
        }

        public override Site CreateSiteInstance()
        {
            var site = new AlibabaSite();
            // The back-reference lets the returned site reach this template's settings.
            site.CurrentTemplate = this;
            return site;
        }
        public override DialogResult CallSetting()
        {
            var f = new AlibabaSettingForm();
            // Blocks until the dialog closes, then hands its result to the caller.
            return f.ShowDialog();
        }
    }
}
