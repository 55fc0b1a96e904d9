/*
 * Describes a search-type template: the constructor fills the shared Template metadata (name,
 * number, charset, domain, prompt text, help page) and marks it TemplateType.Search.
 * CreateSiteInstance hands out a GoogleSearchSite bound back to this template, and CallSetting
 * shows the settings form modally and returns its result.
 */
using System;

using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.CommonLib.Http;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;
using System.Windows.Forms;

namespace Obremex.Download.Album.Searcher {
	public class GoogleSearchTemplate : Template {
		public GoogleSearchTemplate() {
			base.Name = "搜索引擎(Google)";
			base.Number = "Searcher.Google";
			base.CharSet = "utf-8";
			base.Domain = "http://v.GoogleSearch.com";
			base.Remark = "暂不支持尺寸、颜色等过滤查询";
			base.UserInputText = "关键字：";
			base.SettingShowName = "设置";
			base.HelpUrl = "http://www.help.example/24.htm";
			base.Type = TemplateType.Search;
		}

		public override Site CreateSiteInstance() {
			GoogleSearchSite site = new GoogleSearchSite();
			site.CurrentTemplate = this;
			return site;
		}

		public override DialogResult CallSetting() {
			GoogleSearchSettingForm setting = new GoogleSearchSettingForm();
			return setting.ShowDialog();
		}
	}
}
