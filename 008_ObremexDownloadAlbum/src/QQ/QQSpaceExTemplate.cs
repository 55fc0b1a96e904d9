/*
 * Defines a photo-album download template: the constructor fills in the display and lookup
 * metadata the core reads, CreateSiteInstance builds a site object linked back to this template,
 * and CallSetting opens a modal settings form.
 */
using System;
using Obremex.Download.Core;
using Obremex.Framework.Thread;
using System.Windows.Forms;
using Obremex.CommonLibrary.Common;

namespace Obremex.Download.Album.QQ
{
    public class QQSpaceExTemplate : Template
    {
        public QQSpaceExTemplate()
        {
            this.Name = "QQ空间相册";
            this.Number = "Tencent.QQSpace";
            this.Domain = "qzone.qq.com";
            // Pages for this template are decoded as GBK rather than UTF-8.
            this.CharSet = "gbk";
            this.Remark = "输入QQ号码，支持公开、好友权限、已知密码的相册下载";
            this.UserInputText = "QQ号码：";
            this.HelpUrl = "http://www.help-site.example/6.htm";
            this.SettingShowName = "设置";

            this.Type = TemplateType.PhotoAlbum;
        }

        public override Site CreateSiteInstance()
        {
            QQSpaceExSite site = new QQSpaceExSite();
            // A new site is created on every call and given this template before it is returned.
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            SettingForm form = new SettingForm();
            // Blocks until the form closes and passes its result straight to the caller.
            return form.ShowDialog();
        }
    }
}
