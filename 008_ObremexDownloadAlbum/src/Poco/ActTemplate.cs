/*
 * Holds the settings for one image download source: the constructor sets its name, number, domain,
 * remark, input prompt, login success text and image type. CreateSiteInstance then builds a new
 * ActSite and ties it back to this template.
 */
using Obremex.Download.Core;
using System;

namespace Obremex.Download.Album.Poco
{
    /// <summary>
    /// ActTemplate，模板类
    /// </summary>
    public class ActTemplate : Template
    {
        #region 构造函数

        /// <summary>
        /// 初始化 ActTemplate 类的新实例。
        /// </summary>
        public ActTemplate()
        {
            this.Name = "Poco作品";
            this.Number = "Poco.Act";
            this.Domain = "http://v.yupoo.com";
            this.Remark = "支持作品批量下载";
            this.UserInputText = "用户首页：";
            this.LoginSuccessFlag = "我的相册";
            this.Type = TemplateType.Image;
        }
        #endregion 构造函数

        #region CreateSiteInstance
        public override Site CreateSiteInstance()
        {
            ActSite ret = new ActSite();
            // Each call returns a fresh ActSite holding a reference to this same template object,
            // not a copy.
            ret.CurrentTemplate = this;
            return ret;
        }
        #endregion CreateSiteInstance
    }
}
