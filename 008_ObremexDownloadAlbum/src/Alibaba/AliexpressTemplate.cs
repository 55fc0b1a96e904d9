/*
 * Sets up the Aliexpress album-download template: the constructor fills in the names, domain,
 * charset and prompts for this template, CreateSiteInstance builds a site tied back to it, and
 * CallSetting shows its settings form.
 */
using System;
using Obremex.Download.Core;
using System.Windows.Forms;

namespace Obremex.Download.Album.Alibaba
{
    public class AliexpressTemplate : Template
    {
        public AliexpressTemplate()
        {
            this.Name = "速卖通(Aliexpress)";
            this.Number = "Alibaba.Aliexpress";
            this.Domain = "http://www.aliexpress.com/";
            this.CharSet = "utf-8";
            this.Remark = "阿里速卖通产品图片下载";
            this.UserInputText = "产品地址：";
            this.UserInputTip = "输入整店、分类、单品地址进行相应的下载，可下载主图、详情、SKU";
            this.ButtonShowName = "开始下载";
            this.HelpUrl = "http://www.helpdesk.example/9.htm";
            this.SettingShowName = "设置";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.相册;
            this.LoginFlag = "_ga";
        }

        public override Site CreateSiteInstance()
        {
            // Each call makes a new site, and every site points at this same template.
            AliexpressSite site = new AliexpressSite();
            site.CurrentTemplate = this;//注意这个地方一定要先赋值，下边会用到Template中的属性
            return site;
        }


        public override DialogResult CallSetting()
        {
            // A new form is made per call; ShowDialog blocks until it closes, and its result goes
            // straight back to the caller.
            AliexpressSettingForm theForm = new AliexpressSettingForm();
            return theForm.ShowDialog();
        }
    }
}
