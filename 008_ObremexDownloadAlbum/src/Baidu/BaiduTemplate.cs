/*
 * Sets up a template for downloading photo albums. The constructor fills the inherited display and
 * encoding properties. CreateSiteInstance builds a BaiduSite that points back to this template.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Baidu
{
    public class BaiduTemplate : Template
    {
        public BaiduTemplate()
            : base()
        {
            this.Name = "百度空间相册";
            this.Number = "Baidu.Space";
            this.Domain = "http://v.Baidu.com";
            this.Remark = "支持公开、密码、私有相册下载";
            this.CharSet = "utf-8";

            this.UserInputText = "相册网址：";
            this.UserInputTip = "输入相册地址";

            this.Type = TemplateType.Photo_Album;
        }

        public override Site CreateSiteInstance()
        {
            BaiduSite site = new BaiduSite();
            // Each call returns a new site, but every site shares this single template object.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
