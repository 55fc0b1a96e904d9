/*
 * Describes a source whose user input is a group number; its constructor fills the inherited
 * display and encoding settings, and CreateSiteInstance returns a new site linked to this
 * template.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album.QQ
{
    public class QQGroupTemplate : Template
    {
        /// <summary>
        /// EnabelMultiTask and SettingShowName are not set here, so they keep whatever values the
        /// base constructor gives them.
        /// </summary>
        public QQGroupTemplate()
        {
            this.Name = "QQ群相册";
            this.Number = "Tencent.QQGroup";
            this.CharSet = "gbk";
            this.Domain = "h5.qzone.qq.com";
            this.Remark = "下载所在QQ群的相册";
            this.UserInputText = "QQ群号：";

            this.HelpUrl = "http://www.helpsite.example/13.htm";
            this.Type = TemplateType.TemWebSite;
        }

        public override Site CreateSiteInstance()
        {
            QQGroupSite site = new QQGroupSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
