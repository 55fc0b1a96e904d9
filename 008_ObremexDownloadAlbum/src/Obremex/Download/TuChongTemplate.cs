/*
 * Describes the TuChong album-photo source: the constructor fills the inherited Template settings
 * (type, name, domain, charset, prompt text, multi-task flag, class names), and CreateSiteInstance
 * builds a TuChongSite tied back to this template.
 */
using System;
using System.Web;
using Gather;
using Obremex.Download.Core;
using Obremex.Download.Engine.Gatherer;
using Obremex.Framework.BAL;
using Obremex.Download.Album.DouBan;

namespace Obremex.Download
{
    /// <summary>
    /// 图虫模版
    /// </summary>
    public class TuChongTemplate : Template
    {
        public TuChongTemplate()
        {
            this.Type = TemplateType.图片;
            this.Name = "图虫";
            this.Number = "TuChong";

            // Domain is a bare host name, with no scheme.
            this.Domain = "tuchong.com";
            this.CharSet = "utf-8";
            this.Remark = "图虫作者的相册照片下载";
            this.UserInputText = "相册地址：";
            this.HelpUrl = "";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            this.TemplateClassName = "TuChongTemplate";
            this.SiteClassName = "TuChongSite";
        }

        /// <summary>
        /// 创建图虫的实例
        /// </summary>
        /// <returns></returns>
        public override Site CreateSiteInstance()
        {
            TuChongSite tcSite = new TuChongSite();
            // Each call returns a new site whose CurrentTemplate points at this template.
            tcSite.CurrentTemplate = this;
            return tcSite;
        }
    }
}
