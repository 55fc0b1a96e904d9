/*
 * Defines the Taobao and Tmall site template. The constructor fills the base Template with fixed
 * metadata, prompt text and class names. CreateSiteInstance builds a new TaobaoSite tied to this
 * template, and CallSetting opens the settings form modally.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using Obremex.Download.Album;
using Obremex.Download.Core;

namespace Obremex.Download
{
    /// <summary>
    /// 模版类
    /// </summary>
    public class TaobaoTemplate : Template
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TaobaoTemplate()
            : base()
        {
            base.Type = TemplateType.站点;
            base.Name = "淘宝、天猫";
            base.Number = "Alibaba.Taobao";
            base.Domain = "taobao.com";
            base.CharSet = "gbk";
            base.Remark = "淘宝、天猫(首页/整店/分类/单品)";

            base.UserInputText = "宝贝地址：";
            base.UserInputTip = "输入整店、分类、单品地址进行相应的下载，可下载主图、详情、SKU、视频、手机端";
            base.ButtonShowName = "开始下载";
            base.HelpUrl = "http://www.product-help.example/11.htm";
            base.SettingShowName = "设置";

            base.EnabelMultiTask = true;

            // These strings hold the class names of this template and of the site that
            // CreateSiteInstance builds.
            base.TemplateClassName = "TaobaoTemplate";
            base.SiteClassName = "TaobaoSite";
        }

        /// <summary>
        /// 创建站点实例
        /// </summary>
        public override Site CreateSiteInstance()
        {
            TaobaoSite s = new TaobaoSite();
            // Each call returns a new site, and each one points back to the template that made it.
            s.CurrentTemplate = this;
            return s;
        }

        /// <summary>
        /// 运行时设置调用
        /// </summary>
        public override DialogResult CallSetting()
        {
            Album.Taobao.TaobaoSettingForm f = new Album.Taobao.TaobaoSettingForm();
            // ShowDialog blocks until the form closes, and its result goes straight back to the
            // caller.
            return f.ShowDialog();
        }
    }
}
