/*
 * Describes the KuaiBao article downloader: its name, id, charset, help link and album type.
 * CreateSiteInstance builds a KuaiBaoSite and then overwrites that site's own default template
 * with this instance.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Encrypt.Base64;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.SimpleTag;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Obremex.Download.Album.QQ
{
    [Serializable]
    public class KuaiBaoTemplate : Template
    {
        public KuaiBaoTemplate()
        {
            this.Name = "天天快报";
            this.Number = "KuaiBao";
            // KuaiBaoSite.detach_items passes this charset to getStringData when it fetches the
            // article page.
            this.CharSet = "utf-8";

            this.Domain = "http://user.qzone.qq.com";
            this.Remark = "下载天天快报图片";
            this.UserInputText = "文章地址：";
            this.HelpUrl = "http://www.downloader.example/13.htm";
            this.Type = TemplateType.相册;
        }
        public override Site CreateSiteInstance()
        {
            KuaiBaoSite s = new KuaiBaoSite();
            // This replaces the new KuaiBaoTemplate created in the site's constructor, so the site
            // uses this instance's CharSet and its RequestPhotos4Match.
            s.CurrentTemplate = this;
            return s;
        }

    }
}
