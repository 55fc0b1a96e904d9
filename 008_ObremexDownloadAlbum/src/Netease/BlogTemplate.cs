/*
 * Describes a public blog photo album source. The constructor sets its display name, identifier,
 * domain, GBK charset, remark and help link, and CreateSiteInstance returns a BlogSite bound to
 * this template.
 */
namespace Obremex.Download.Album.Netease
{
    using System;
    using Obremex.Download.Core;

    public class BlogTemplate : Template
    {
        public BlogTemplate()
        {
            this.Name = "网易博客相册";
            this.Number = "Netease.Blog";
            this.Domain = "http://v.yupoo.com";
            this.CharSet = "gbk";
            this.Remark = "支持公开权限的相册";
            this.UserInputText = "用户首页：";
            this.HelpUrl = "http://www.helpsite.example/22.htm";
            this.Type = TemplateType.专辑;
        }

        public override Core.Site CreateSiteInstance()
        {
            BlogSite c = new BlogSite();
            c.CurrentTemplate = this;
            return c;
        }
    }

}
