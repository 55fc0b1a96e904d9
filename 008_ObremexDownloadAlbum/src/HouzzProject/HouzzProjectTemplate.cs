/*
 * Sets the project template's display text, UTF-8 charset, set-based type, multi-task flag and
 * empty settings label, and creates a site bound to it.
 */
using System;

using Obremex.CommonLib.Net;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;

namespace Obremex.Download.Album.HouzzProject
{
    public class HouzzProjectTemplate : Template
    {
        #region 基本功能
        public HouzzProjectTemplate()
            : base()
        {
            Name = "Houzz(Project)";
            Number = "HouzzProject";
            Domain = "http://v.JD.com";
            Remark = "支持单品图片下载";
            UserInputText = "商品地址：";
            HelpUrl = "http://www.downloader-help.example/help.htm";

            // An empty SettingShowName gives this template no settings label.
            SettingShowName = "";

            EnabelMultiTask = true;
            CharSet = "UTF-8";
            Type = TemplateType.Sets;
        }
        /// <summary>
        /// Sets CurrentTemplate on the new site to this instance, replacing the one its constructor
        /// made.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            HouzzProjectSite mySite = new HouzzProjectSite();
            mySite.CurrentTemplate = this;
            return mySite;
        }
        #endregion
    }
}
