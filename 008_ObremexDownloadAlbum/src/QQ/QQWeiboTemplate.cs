/*
 * Defines the download template for a microblog site's photo albums. The constructor fills in its
 * display name, identifier, domain, input prompt and photo type. CreateSiteInstance returns a
 * QQWeiboSite bound to this instance, and CallSetting opens the weibo settings form modally.
 */
using System;
using Obremex.Download.Core;
using System.Web;
using Obremex.CommonLib.Util;
using Obremex.Gather.Weibo;
using System.Windows.Forms;

namespace Obremex.Download.Album.QQ
{
    public class QQWeiboTemplate : Template
    {
        public QQWeiboTemplate()
            : base()
        {
            Name = "腾讯微博";
            Number = "Tencent.Weibo";
            Domain = "http://t.qq.com/";


            Remark = "仅支持微博相册下载";
            UserInputText = "微博首页：";
            SettingShowName = "设置";
            Type = TemplateType.Photo;
        }

        public override Site CreateSiteInstance()
        {
            QQWeiboSite site = new QQWeiboSite();
            site.CurrentTemplate = this;
            return site;

        }

        //设置
        public override DialogResult CallSetting()
        {
                     
            WeiboSettingForm frm = new WeiboSettingForm();
            return frm.ShowDialog();

        }
    }
}
