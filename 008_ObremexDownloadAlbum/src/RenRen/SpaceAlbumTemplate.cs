/*
 * Describes one downloadable album source as template metadata, and builds the site object that
 * does the work for it. Each site it builds holds a reference back to this template so it can read
 * those settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection; using Obremex.Download.Core;
using Obremex.CommonLib.Forms;
using Obremex.CommonLib.Net;
using Gather;
using Obremex.ThirdPart.Data;
using Obremex.CommonLib.Utility;
using Obremex.CommonLib.IO;

namespace Obremex.Download.Album.RenRen
{
    public class SpaceAlbumTemplate : Obremex.Download.Core.Template
    {

        public SpaceAlbumTemplate()
        {
            this.Name = "人人个人相册";
            this.Number = "RenRen.SpaceAlbum";
            this.Domain = "http://v.yupoo.com";
            this.Remark = "支持公开、密码、好友权限";
            this.UserInputText = "用户首页：";
            this.HelpUrl = "http://www.help-site.example/21.htm";
            this.Type = TemplateType.Album;
        }

        /// <summary>
        /// Each call returns a new site, so sites made from the same template share no state other
        /// than the template itself.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            SpaceAlbumSite site = new SpaceAlbumSite();
            site.CurrentTemplate = this;
            return site;
        }
    }
}
