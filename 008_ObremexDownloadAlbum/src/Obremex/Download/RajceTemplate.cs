/*
 * Describes one downloadable album site type: the constructor sets the inherited Template fields,
 * and CreateSiteInstance returns RajceSite objects linked back to this template.
 */
using System.Windows.Forms;

using Obremex.Download.Core;

namespace Obremex.Download{
    /// <summary>
    /// Rajce相册模板。
    /// </summary>
    public class RajceTemplate:Template{

        public RajceTemplate()
        {
            Type = TemplateType.图片站点;
            Name = ("Rajce");
            Number = ("Rajce");
            Domain = ("tuchong.com");
            CharSet = ("utf-8");
            Remark = ("Rajce相册图片下载");
            UserInputText = ("相册地址：");
            HelpUrl = "";
            SettingShowName = "";
            EnabelMultiTask = true;
            // These two strings repeat the class names of this template and of the site type that
            // CreateSiteInstance builds.
            TemplateClassName = "RajceTemplate";
            SiteClassName = "RajceSite";
        }

        public override Site CreateSiteInstance(){
            RajceSite site = new RajceSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
    


}
