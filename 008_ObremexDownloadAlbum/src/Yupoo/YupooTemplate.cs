/*
 * Registers the Yupoo album download option with utf-8 pages and multitasking; CreateSiteInstance
 * returns a YupooSite tied to this template, and CallSetting shows a SettingForm modally and
 * returns its dialog result.
 */
using Obremex.CommonLib.Util;
using Obremex.CommonLib.Util.OElement;
using Obremex.Download.Core;
using System;
using System.Windows.Forms;

namespace Obremex.Download.Album.Yupoo
{
    public class YupooTemplate : Template
    {
        public YupooTemplate()
        {
            Name = "又拍管家(v开头)";
            Number = "WeiJu.Yupoo.GuanJia";
            CharSet = "utf-8";
            Domain = "http://v.yupoo.com";
            Remark = "支持相册集、分类、单册下载";
            UserInputText = "相册地址：";
            UserInputTip = "输入整店、分类、相册地址进行相应的下载";
            HelpUrl = "http://www.help-site.example/8.htm";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            Type = TemplateType.Open;
        }

        public override Site CreateSiteInstance()
        {
            YupooSite site = new YupooSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            SettingForm form = new SettingForm();
            return form.ShowDialog();
        }
    }
}
