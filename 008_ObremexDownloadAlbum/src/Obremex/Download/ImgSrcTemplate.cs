/*
 * Describes one downloadable album site type: the constructor fills the inherited Template fields,
 * including a windows-1251 charset and an empty SettingShowName, and CreateSiteInstance returns
 * ImgSrcSite objects linked to this template.
 */
using System.Windows.Forms;

using Obremex.Download.Core;

namespace Obremex.Download{
    /// <summary>
    /// ImgSrc图片模板。
    /// </summary>
    public class ImgSrcTemplate : Template{

        public ImgSrcTemplate(){
            Type = TemplateType.图片站点;
            Name = ("ImgSrc");
            Number = ("ImgSrc");
            Domain = ("ImgSrc.ru");
            CharSet = ("windows-1251");
            Remark = ("ImgSrc图片下载");
            UserInputText = ("相册地址：");
            HelpUrl = "";
            SettingShowName = "";
            EnabelMultiTask = true;
            TemplateClassName = "ImgSrcTemplate";
            SiteClassName = "ImgSrcSite";
        }

        public override Site CreateSiteInstance(){
            // Each call makes a new site, and every one shares this template.
            ImgSrcSite site = new ImgSrcSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
    


}
