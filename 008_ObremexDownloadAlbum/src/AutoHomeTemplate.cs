/*
 * Defines the template's display text, charset and set-based type, and creates a site object bound
 * to it.
 */
using System;

using Obremex.CommonLib.Net;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;

namespace Obremex.Download.Album
{
    public class AutoHomeTemplate : Template
    {
        #region 基本功能
        public AutoHomeTemplate()
            : base()
        {
            Name = "汽车之家";
            Number = "AutoHome";

            CharSet = "utf-8";
            Domain = "http://user.qzone.qq.com";
            Remark = "下载汽车之家图片";
            UserInputText = "图片地址：";
            HelpUrl = "http://www.downloader-help.example/13.htm";
            Type = TemplateType.Sets;

            // CharSet is assigned twice, and "gb2312" is the value that remains.
            CharSet = "gb2312";
        }
        /// <summary>
        /// Sets CurrentTemplate on the new site so it reads its settings from this instance.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            AutoHomeSite mySite = new AutoHomeSite();
            mySite.CurrentTemplate = this;
            return mySite;
        }
        #endregion
    }
}
