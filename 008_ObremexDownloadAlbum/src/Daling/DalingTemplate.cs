/*
 * Sets up the Daling album downloader. The constructor fills in the display metadata, the UTF-8
 * charset and the album type, and allows multiple tasks. CreateSiteInstance returns a new
 * DalingSite that is linked back to this template.
 */
using Gather;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Encrypt.Base64;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.SimpleTag;
using Obremex.CommonLib.Util;
using Obremex.Download.Album.QQ;
using Obremex.Download.Core;
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Web;

namespace Obremex.Download.Album.Daling
{
    [Serializable]
    public class DalingTemplate : Template
    {
        public DalingTemplate()
        {
            this.Name = "达令网";
            this.Number = "Daling";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.downloader.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;

            this.CharSet = "UTF-8";

            this.Type = TemplateType.相册;
        }

        public override Site CreateSiteInstance()
        {
            DalingSite s = new DalingSite();
            // Each call gives a separate site object, and every one of them shares this template
            // instance and its settings.
            s.CurrentTemplate = this;
            return s;
        }

    }
}
