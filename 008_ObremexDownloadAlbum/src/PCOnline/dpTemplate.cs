/*
 * Defines a script-driven template that asks for a user home page and downloads works in bulk. It
 * declares a GBK charset. It leaves EnabelMultiTask unset, unlike most sibling templates. Its
 * factory builds dpSite instances bound to this template.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using Obremex.Gather;
using System;

namespace Obremex.Download.Album.PCOnline
{
    public class dpTemplate : Template
    {
        public dpTemplate()
        {
            this.Name = "太平洋摄影部落";
            this.Number = "PCOnline.dp";
            this.Domain = "http://v.yupoo.com";
            // Sites pass CurrentTemplate.CharSet into webRequest.getStringData, so pages fetched
            // for this template are decoded as GBK.
            this.CharSet = "gbk";
            this.Remark = "作品批量下载";
            this.UserInputText = "用户首页：";
            this.Type = TemplateType.PyScript;
        }

        public override Site CreateSiteInstance()
        {
            dpSite _site = new dpSite();
            _site.CurrentTemplate = this;
            return _site;
        }
    }
}
