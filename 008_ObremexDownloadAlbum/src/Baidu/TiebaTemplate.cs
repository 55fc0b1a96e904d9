using Obremex.Download.Core;
using Obremex.Download.Album.XiaoHongShu;

namespace Obremex.Download.Album.Baidu
{
    /// <summary>
    /// 百度贴吧图册：其下载代码在 XiaoHongShuSite 中（tieba.baidu.com 的图册，任务名“百度贴吧图册_”）
    /// </summary>
    public class TiebaTemplate : Template
    {
        public TiebaTemplate()
        {
            this.Name = "百度贴吧";
            // Used as the settings prefix through AISettingForm, so changing it orphans saved
            // settings.
            this.Number = "Baidu.Tieba";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "支持百度贴吧图册下载";
            this.UserInputText = "贴吧地址：";
            this.UserInputTip = "输入贴吧地址或贴吧名";
            this.CharSet = "utf-8";
            this.Type = TemplateType.Public;
        }

        public override Site CreateSiteInstance()
        {
            // The site class does the downloading; CurrentTemplate hands it this template's
            // settings.
            var instance = new XiaoHongShuSite();
            instance.CurrentTemplate = this;
            return instance;
        }
    }
}
