/*
 * Describes one downloadable picture site type by filling the inherited Template fields in the
 * constructor, with a utf-8 charset and multi-task enabled, and returns new MTimeSite objects tied
 * to this template.
 */
using System.Windows.Forms;

using Obremex.Download.Core;

namespace Obremex.Download{
    public class MTimeTemplate : Template{


        public MTimeTemplate()
        {
            Type = TemplateType.图片站点;
            Name = ("时光网");
            Number = ("MTime");
            Domain = ("MTime.com");
            CharSet = ("utf-8");
            Remark = ("时空网的图片下载");
            UserInputText = ("图片地址：");
            HelpUrl = "";
            SettingShowName = "";
            EnabelMultiTask = true;
            TemplateClassName = "MTimeTemplate";
            SiteClassName = "MTimeSite";
        }

        public override Site CreateSiteInstance(){
            // Each call creates a separate site object, and all of them share this template.
            MTimeSite site = new MTimeSite();
            site.CurrentTemplate = this;
            return site;
        }
    }

}
