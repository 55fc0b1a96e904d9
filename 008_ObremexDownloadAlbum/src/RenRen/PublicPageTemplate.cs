/*
 * Defines a photo-album download template for public pages: the constructor sets the metadata the
 * core reads, and CreateSiteInstance returns a new site object tied to this template.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album.RenRen
{
    public class PublicPageTemplate : Template
    {
        public PublicPageTemplate()
        {
            this.Name = "人人公共主页";
            this.Number = "RenRen.PublicPage";
            this.Domain = "http://v.yupoo.com";
            this.CharSet = "utf-8";
            this.Remark = "支持公开、密码、好友权限";
            this.UserInputText = "主页地址：";
            this.HelpUrl = "http://www.help-site.example/16.htm";

            this.Type = TemplateType.PhotoAlbum;
        }

        public override Site CreateSiteInstance()
        {
            PublicPageSite site = new PublicPageSite();
            // Sets the new site's template before the caller receives it.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
