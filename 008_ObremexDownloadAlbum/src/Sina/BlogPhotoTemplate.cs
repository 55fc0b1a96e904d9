/*
 * Describes a Sina blog-photo source through its display, charset, login-check and task-type
 * settings, and acts as the factory for the matching BlogPhotoSite.
 */
using Obremex.Download.Core;
using System;

namespace Obremex.Download.Album.Sina
{
    public class BlogPhotoTemplate : Template
    {
        public BlogPhotoTemplate()
        {
            this.Name = "新浪图片博文";
            this.Number = "Sina.BlogPhoto";
            this.Domain = "http://v.yupoo.com";
            this.Remark = "支持博客图片批量下载";
            this.UserInputText = "博客首页：";
            this.CharSet = "utf-8";
            this.LoginSuccessFlag = "我的相册";
            this.Type = TemplateType.任务类;
        }
        public override Site CreateSiteInstance()
        {
            BlogPhotoSite site = new BlogPhotoSite();
            // The new site keeps a reference to the template that created it.
            site.CurrentTemplate = this;
            return site;
        }
    }
}
