/*
 * Registers the zcool template, which accepts a single work address, uses UTF-8 and allows
 * multiple tasks. It records its template and site class names as strings. CreateSiteInstance
 * builds zcoolSite objects bound to it. CallSetting opens a modal settings dialog for this
 * template.
 */
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Framework;
using Obremex.Gather;
using System.Windows.Forms;

namespace Obremex.Download.Album.zcool
{
    public class zcoolTemplate : Template
    {
        public zcoolTemplate()
        {
            this.Type = TemplateType.PyScript;
            this.Name = "站酷";
            this.Number = "zcool";
            this.Domain = "zcool.com";
            this.CharSet = "utf-8";
            this.Remark = "支持单个作品地址下载";
            this.UserInputText = "作品地址：";            
            this.HelpUrl = "";
            this.SettingShowName = "设置";
            this.EnabelMultiTask = true;
            // The class names are stored as strings alongside the direct construction in
            // CreateSiteInstance.
            this.TemplateClassName = "zcoolTemplate";
            this.SiteClassName = "zcoolSite";        }

        public override Site CreateSiteInstance()
        {
            zcoolSite _site = new zcoolSite();
            _site.CurrentTemplate = this;
            return _site;
        }

        /// <summary>
        /// Passes this template to AISettingForm and blocks until the dialog closes, returning the
        /// user's DialogResult.
        /// </summary>
        public override DialogResult CallSetting()
        {
            AISettingForm fSetting = new AISettingForm(this);
            return fSetting.ShowDialog();
        }
    }
}
