/*
 * Sets the listing template's display text, UTF-8 charset and set-based type, and creates a site
 * bound to it.
 */
using System;

using Obremex.CommonLib.Net;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;

namespace Obremex.Download.Album.FiveEight
{
    public class FiveEightTemplate : Template
    {
        #region 基本功能
        public FiveEightTemplate()
            : base()
        {
            Name = "58同城";
            Number = "FiveEight";

            CharSet = "utf-8";
            Domain = "http://user.qzone.qq.com";
            Remark = "下载58同城图片";
            UserInputText = "信息地址：";
            HelpUrl = "http://www.downloader-help.example/13.htm";
            Type = TemplateType.Sets;
        }
        /// <summary>
        /// Replaces the template that the site constructor creates with this instance, so both
        /// refer to the same configuration.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            FiveEightSite mySite = new FiveEightSite();
            mySite.CurrentTemplate = this;
            return mySite;
        }
        #endregion
    }
}
