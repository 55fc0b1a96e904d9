/*
 * Pairs a script-driven, multi-task template with DouBanSite, a pySite subclass that adds nothing.
 * All of the site's behaviour therefore comes from pySite and the template's script.
 * CreateSiteInstance is how the template hands each task a fresh site bound to itself.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using System;

namespace Obremex.Download.Album.Others
{
    public class DouBanTemplate : Template
    {
        public DouBanTemplate()
        {
            this.Name = "豆瓣相册";
            this.Number = "Others.DouBan";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "支持相册图片批量下载";
            this.UserInputText = "相册地址：";
            this.HelpUrl = "http://www.help-center.example/26.htm";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.PyScript;
        }

        /// <summary>
        /// Every call returns a separate DouBanSite, so concurrent tasks never share site state.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            DouBanSite _site = new DouBanSite();
            _site.CurrentTemplate = this;
            return _site;
        }
    }

    /// <summary>
    /// Only a constructor is declared; every override comes from pySite.
    /// </summary>
    public class DouBanSite : pySite
    {
        public DouBanSite() { }

    }
}
