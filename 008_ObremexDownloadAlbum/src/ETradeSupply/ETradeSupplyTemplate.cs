/*
 * Sets up a brand-address template with GBK decoding and multitask enabled, typed as album images;
 * CreateSiteInstance returns a site bound to this template.
 */
using Obremex.Download.Core;
using System;

namespace Obremex.Download.Album.ETradeSupply
{
    public class ETradeSupplyTemplate : Obremex.Download.Core.Template
    {
        public ETradeSupplyTemplate()
            : base()
        {

            this.Name = "ETradeSupply";
            this.Number = "ETradeSupply";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持品牌地址下载";
            this.UserInputText = "品牌地址：";
            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            this.CharSet = "gbk";
            this.Type = TemplateType.专辑图片;
        }


        public override Site CreateSiteInstance()
        {
            // Every call builds a separate site, and each one points back to this same template.
            var site = new ETradeSupplySite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
