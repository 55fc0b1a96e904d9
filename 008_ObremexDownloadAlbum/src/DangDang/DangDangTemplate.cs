/*
 * Describes one download source: the constructor fills the inherited name, input prompt, encoding
 * and type settings, and CreateSiteInstance hands out a site object linked back to this template.
 */
using System;
using Obremex.Download.Core;
using System.Web;

namespace Obremex.Download.Album.DangDang
{
    public class DangDangTemplate : Template
    {
        public DangDangTemplate()
            : base()
        {
            this.Name = "当当";
            this.Number = "DangDang";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";

            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            this.CharSet = "gbk";
            this.Type = TemplateType.TemWebSite;

        }
        /// <summary>
        /// Each call builds a new site object and points its CurrentTemplate at this instance
        /// before returning it.
        /// </summary>
        public override Site CreateSiteInstance() { DangDangSite site = new DangDangSite(); site.CurrentTemplate = this; return site; }
    }
}
