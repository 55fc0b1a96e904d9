/*
 * Describes one webpage download template that reads pages as UTF-8 with multitasking on;
 * CreateSiteInstance returns a fresh JumeiSite on each call, with CurrentTemplate set to this
 * template.
 */
using Obremex.Download.Core;
using System;

namespace Obremex.Download.Album.Jumei
{
    public class JumeiTemplate : Template
    {
        public JumeiTemplate()
        {
            base.Name = "聚美优品";
            base.Number = "Jumei";
            base.Domain = "http://v.JD.com";
            base.Remark = "支持单品图片下载";
            base.UserInputText = "商品地址：";
            base.HelpUrl = "http://www.vendor.example/help.htm";
            base.SettingShowName = "";
            base.EnabelMultiTask = true;
            base.CharSet = "UTF-8";
            base.Type = TemplateType.TYPE_WEBPAGE;
        }

        /// <summary>
        /// 创建对应站点的类实例
        /// </summary>
        /// <returns></returns>
        public override Site CreateSiteInstance()
        {
            JumeiSite site = new JumeiSite();
            // Set before returning, so no caller receives a site without its template link.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
