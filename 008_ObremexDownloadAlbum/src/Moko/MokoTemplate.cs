/*
 * Describes the Moko picture source with a fixed name, key, domain, charset and a user-homepage
 * prompt. CreateSiteInstance builds a MokoSite bound to this template, and CallSetting opens
 * MokoSettingForm as a modal dialog.
 */
using Obremex.Download.Core;
using System.Windows.Forms;

namespace Obremex.Download.Album.Moko
{
    public class MokoTemplate : Template
    {
        public MokoTemplate()
        {
            this.Name = "美空";
            this.Number = "Moko.Moko";
            this.Domain = "http://v.Moko.com";
            this.Remark = "美空图片下载";
            this.UserInputText = "用户首页：";
            this.HelpUrl = "http://www.helpsite.example/help.htm";
            this.CharSet = "utf-8";
            this.Type = TemplateType.Public;
        }

        public override Site CreateSiteInstance()
        {
            MokoSite site = new MokoSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            // ShowDialog blocks until the form closes, and its result is passed straight back to
            // the caller.
            MokoSettingForm settingForm = new MokoSettingForm();
            return settingForm.ShowDialog();
        }
    }
}
