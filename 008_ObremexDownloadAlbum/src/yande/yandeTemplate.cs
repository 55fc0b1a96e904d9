/*
 * Describes a script-driven yande template whose prompt asks for a search address. It turns on
 * DownloadIsUseRequest, and its factory returns yandeSite instances linked back to it.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using System;

namespace Obremex.Download.Album.yande
{
    public class yandeTemplate: Template
    {

        public yandeTemplate()
        {
            this.Name = "yande(Y站)";
            this.Number = "yande";
            this.Remark = "支持按搜索下载";
            this.UserInputText = "搜索地址：";            
            this.HelpUrl = "http://www.help-center.example/help.htm";
            this.Type = TemplateType.PyScript;
            // This is the only template here that turns this flag on.
            this.DownloadIsUseRequest = true;
        }

        public override Site CreateSiteInstance()
        {
            yandeSite _site = new yandeSite();
            _site.CurrentTemplate = this;
            return _site;
        }
    }

}
