/*
 * Describes the album-manager download template. The constructor sets its name, identifier, UTF-8
 * charset, domain, prompt, help page, multi-task support and photo type. CreateSiteInstance
 * returns a configured YupooXSite, and CallSetting shows the settings form modally and returns its
 * result.
 */
using System;
using Obremex.Download.Core;
using System.Windows.Forms;
using Obremex.Download.Album.Yupoo;

namespace Obremex.Download.Album.YupooX
{
    public class YupooXTemplate : Template
    {
        public YupooXTemplate()
        {
            Name = "又拍图片管家";
            Number = "PrireMex.Yupoo.GuanJia.X";
            CharSet = "utf-8";
            Domain = "http://v.YupooX.com";
            Remark = "支持相册集、分类、单册下载";
            UserInputText = "相册地址：";

            HelpUrl = "http://help.example/8.htm";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            Type = TemplateType.Photo;
        }

        public override Site CreateSiteInstance()
        {
            // The YupooXSite constructor creates a new YupooXTemplate of its own, so the next line
            // replaces it with this instance.
            YupooXSite site = new YupooXSite();
            site.CurrentTemplate = this;
            return site;

        }
        //设置
        public override DialogResult CallSetting()
        {
            SettingForm frm = new SettingForm();
            return frm.ShowDialog();
        }
    }
}
