/*
 * Defines the template for one album source. Its constructor sets the display name, lookup number,
 * input prompt, help link and options, and marks it as script-driven and able to run several
 * tasks. Its factory produces MovieSite objects tied back to the template.
 */
using Obremex.Download.Album;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Douban
{

    public class MovieTemplate : Template
    {
        public MovieTemplate()
        {
            this.Name = "豆瓣电影";
            this.Number = "DouBan.Movie";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "支持相册图片批量下载";
            this.UserInputText = "相册地址：";
            this.HelpUrl = "http://www.help-center.example/26.htm";
            this.EnabelMultiTask = true;
            this.Type = TemplateType.PyScript;
        }

        /// <summary>
        /// Each call makes a new MovieSite and points its CurrentTemplate at this instance, so the
        /// site reads charset and script settings from the template that created it.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            MovieSite _site = new MovieSite();
            _site.CurrentTemplate = this;
            return _site;
        }
    }
}
