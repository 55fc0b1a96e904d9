/*
 * Describes one downloadable site type: the constructor fills the inherited Template fields,
 * CreateSiteInstance hands out DZSite objects linked back to this template, and CallSetting shows
 * a modal settings form.
 */
using System.Windows.Forms;

using Obremex.Download.Album.DZ;
using Obremex.Download.Core;

namespace Obremex.Download.Album{
    public class DZTemplate : Template{


        public DZTemplate()
        {
            Type = TemplateType.图片站点;
            Name = ("DZ论坛");
            Number = ("DZ");
            Domain = ("DZ");
            CharSet = ("gbk");
            Remark = ("支持单贴地址下载，2.5/3.1/3/2测试通过");
            UserInputText = ("帖子地址：");
            HelpUrl = "";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            TemplateClassName = "DZTemplate";
            SiteClassName = "DZSite";
        }

        public override Core.Site CreateSiteInstance(){
            // A new DZSite is built on each call, and every one of them points at this same
            // template.
            DZSite site = new DZSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting(){
            // A fresh form is made each time, and its modal result is returned.
            DZSettingForm settingForm = new DZSettingForm();
            return settingForm.ShowDialog();
        }
    }

}
