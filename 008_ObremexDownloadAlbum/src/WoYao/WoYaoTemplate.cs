/*
 * Describes another album download source in its constructor; unlike WSYTemplate it does not set
 * help link, settings name or the multi-task flag here. It also creates WoYaoSite objects tied to
 * itself.
 */
using System;
using Obremex.Download.Core;

namespace Obremex.Download.Album.WoYao
{
    public class WoYaoTemplate : Template
    {
        public WoYaoTemplate()
        {
            Name = "51空间相册";
            Number = "51.SpaceAlbum";
            Domain = "http://v.WoYao.com";
            Remark = "支持整册、单册下载";
            CharSet = "utf-8";
            UserInputText = "相册地址：";
            Type = Obremex.Download.Core.TemplateType.相册;
        }

        public override Site CreateSiteInstance()
        {
            WoYaoSite template = new WoYaoSite();
            // Without this link the returned site would not refer back to this template.
            template.CurrentTemplate = this;
            return template;
        }
    }
}
