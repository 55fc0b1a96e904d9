/*
 * Registers the Jiyoujia download option. The constructor sets its display text, number, domain
 * and default gbk charset. CreateSiteInstance makes a JiYouJiaSite linked back to this template,
 * and CallSetting opens the Taobao settings dialog modally.
 */
namespace Obremex.Download
{
    using Obremex.Download.Album.Taobao;
    using Obremex.Download.Core;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class JiYouJiaTemplate : TaobaoTemplate
    {
        public JiYouJiaTemplate()
        {
            Name = "极有家";
            base.Type = TemplateType.Open;
            Number = "Alibaba.JiYouJia";
            Domain = "jiyoujia.com";
            // This is the default; JiYouJiaSite.init switches it to utf-8 for world.taobao.com
            // URLs.
            CharSet = "gbk";
            Remark = "极有家(首页/整店/分类/单品)";
            base.UserInputText = "宝贝地址：";
            base.UserInputTip = "输入整店、分类、单品地址进行相应的下载，可下载主图、详情、SKU、视频、手机端";
            base.ButtonShowName = "开始下载";
            HelpUrl = "http://www.help-site.example/11.htm";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            TemplateClassName = "TaobaoTemplate";
            SiteClassName = "TaobaoSite";
        }

        public override Site CreateSiteInstance()
        {
            JiYouJiaSite jiYouJiaSite = new JiYouJiaSite();
            // The site reads CharSet through this reference and may change it, so every site made
            // here shares this one template object.
            jiYouJiaSite.CurrentTemplate = this;
            return jiYouJiaSite;
        }

        public override DialogResult CallSetting()
        {
            TaobaoSettingForm taobaoSettingForm = new TaobaoSettingForm();
            return taobaoSettingForm.ShowDialog();
        }
    }
}
