/*
 * Describes the YouZan product-image source: the constructor sets the inherited Template fields,
 * and CreateSiteInstance returns a fresh YouZanSite linked to this template.
 */
using System;
using Obremex.Download.Core;


namespace Obremex.Download.Album.YouZan
{
    public class YouZanTemplate : Template
    {
        public YouZanTemplate()
        {
            this.Name = "有赞";
            this.Number = "YouZan";
            // Domain here keeps the http scheme and the mixed-case host as written.
            this.Domain = "http://v.YouZan.com";
            this.Remark = "有赞商品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.downloadtools.example/help.htm";
            this.CharSet = "utf-8";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.图片;
        }

        /// <summary>
        /// 创建有赞的实例
        /// </summary>
        /// <returns></returns>
        public override Site CreateSiteInstance()
        {
            YouZanSite site = new YouZanSite();
            // The caller gets the site already bound to this template.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
