/*
 * Describes a script-driven download source whose prompt asks for an album address. Its remark
 * says it handles user home pages and albums in bulk. The template enables multi-task runs.
 * CreateSiteInstance pairs each request with a new TopitSite that keeps a reference back to this
 * template.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using System;

namespace Obremex.Download.Album.Others
{
    public class TopitTemplate : Template
    {
        public TopitTemplate()
        {
            this.Name = "优美(Topit)";
            this.Number = "Others.Topit";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "支持用户首页、优美专辑批量下载";
            this.UserInputText = "专辑地址：";
            this.HelpUrl = "http://www.help-center.example/20.htm";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.PyScript;
        }

        /// <summary>
        /// The back-reference set here is what the site later uses to reach CurrentTemplate
        /// settings such as CharSet and pyGet.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            TopitSite _site = new TopitSite();
            _site.CurrentTemplate = this;
            return _site;
        }
    }
}
