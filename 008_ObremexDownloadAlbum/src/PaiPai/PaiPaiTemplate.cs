/*
 * Sets up a template for downloading a single product's images, with EnabelMultiTask on and gbk
 * encoding. CreateSiteInstance returns a PaiPaiSite bound to this template. CallSetting opens a
 * settings form from the JD namespace as a modal dialog.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album.PaiPai
{
    public class PaiPaiTemplate : Template
    {
        public PaiPaiTemplate()
            : base()
        {
            this.Name = "拍拍";
            this.Number = "PaiPai";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";

            this.UserInputText = "商品地址：";
            this.UserInputTip = "支持单个商品地址下载，可下载主图、详情、SKU";
            this.ButtonShowName = "开始下载";
            this.HelpUrl = "http://www.downloader.example/help.htm";
            this.SettingShowName = "";

            this.EnabelMultiTask = true;
            this.CharSet = "gbk";
            this.Type = TemplateType.Electronic_Commerce;
        }


        public override Site CreateSiteInstance()
        {
            PaiPaiSite site = new PaiPaiSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override System.Windows.Forms.DialogResult CallSetting()
        {
            // Every call creates a new form and blocks until the user closes it. Its DialogResult
            // is passed straight back to the caller.
            return new Obremex.Download.Album.JD.SettingForm().ShowDialog();
        }

    }
}
