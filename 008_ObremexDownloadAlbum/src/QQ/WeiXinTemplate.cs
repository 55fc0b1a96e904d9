/*
 * Describes the WeiXin article downloader: its display name, id, UTF-8 charset, help link and
 * album type. CreateSiteInstance returns a new WeiXinSite linked back to this template, so the
 * site takes its settings from here.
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
    public class WeiXinTemplate : Template
    {
        public WeiXinTemplate()
        {
            this.Name = "微信文章";
            this.Number = "Tencent.WeiXin";
            this.CharSet = "utf-8";

            this.Domain = "http://user.qzone.qq.com";
            this.Remark = "下载所在QQ群的相册";
            this.UserInputText = "文章地址：";
            this.HelpUrl = "http://www.downloader.example/13.htm";
            this.Type = TemplateType.相册;
        }
        public override Site CreateSiteInstance()
        {
            WeiXinSite s = new WeiXinSite();
            // Each call creates a separate site object, and every one of them points at this same
            // template instance.
            s.CurrentTemplate = this;
            return s;
        }

    }
}
