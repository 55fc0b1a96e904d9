/*
 * Registers the keyword search source. The constructor sets its display name, identifier, domain,
 * remark, input label, settings caption and help link. CreateSiteInstance returns a
 * QuanJingSearchSite bound to this template, replacing the template that the site's constructor
 * makes. CallSetting opens the settings form modally and returns its dialog result.
 */
namespace Obremex.Download.Album.Searcher
{
    using System;
    using Obremex.CommonLib.App;
    using Obremex.CommonLib.Util;
    using Obremex.Download.Core;
    using Obremex.Download.Engine;
    using Obremex.CommonLib.Net;
    using Obremex.CommonLib.IO;
    using Newtonsoft.Json.Linq;

    public class QuanJingSearchTemplate : Template
    {
        public QuanJingSearchTemplate()
        {
            this.Name = "全景搜索";
            this.Number = "Searcher.QuanJing";
            this.Domain = "http://v.QuanJingSearch.com";
            this.Remark = "支持尺寸、颜色等过滤查询，每次最多下2000张";
            this.UserInputText = "关键字：";
            this.SettingShowName = "设置";
            this.HelpUrl = "http://www.helpsite.example/24.htm";
            this.Type = TemplateType.专辑;
        }

        public override Core.Site CreateSiteInstance()
        {
            QuanJingSearchSite c = new QuanJingSearchSite();
            c.CurrentTemplate = this;
            return c;
        }

        public override System.Windows.Forms.DialogResult CallSetting()
        {
            QuanJingSearchSettingForm from = new QuanJingSearchSettingForm();
            return from.ShowDialog();
        }
    }

}
