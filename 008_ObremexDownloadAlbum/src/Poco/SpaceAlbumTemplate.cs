/*
 * Works like ActTemplate but for the space album source. The constructor fills in the template's
 * settings, and CreateSiteInstance returns a new SpaceAlbumSite linked to this template.
 */
using Obremex.Download.Core;
using System;

namespace Obremex.Download.Album.Poco
{
    /// <summary>
    /// SpaceAlbumTemplate，模板类
    /// </summary>
    public class SpaceAlbumTemplate : Template
    {
        #region 构造函数

        /// <summary>
        /// 初始化 SpaceAlbumTemplate 类的新实例。
        /// </summary>
        public SpaceAlbumTemplate()
        {
            this.Name = "Poco空间相册";
            this.Number = "Poco.SpaceAlbum";
            this.Domain = "http://v.yupoo.com";
            this.Remark = "支持公开、密码、好友权限";
            // Only this template of the two sets CharSet; gb2312 is a simplified Chinese text
            // encoding.
            this.CharSet = "gb2312";
            this.UserInputText = "用户首页：";
            this.LoginSuccessFlag = "我的相册";
            this.Type = TemplateType.Image;
        }
        #endregion 构造函数

        #region CreateSiteInstance
        public override Site CreateSiteInstance()
        {
            SpaceAlbumSite ret = new SpaceAlbumSite();
            // Every site made here shares this one template instance as its CurrentTemplate.
            ret.CurrentTemplate = this;
            return ret;
        }
        #endregion CreateSiteInstance
    }
}
