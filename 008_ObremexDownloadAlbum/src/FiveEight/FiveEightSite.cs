/*
 * Fetches a listing page, takes its first h1 as the set name, and adds one item per image entry in
 * the pic-list-wrap block. detach_tasks only queues the start URL. detach_items does the HTTP
 * fetch and parsing, and gets the entry pattern from the template through RequestPhotos4Match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;

using Obremex.Download.Core;
namespace Obremex.Download.Album.FiveEight
{
    public class FiveEightSite : Site
    {
        #region 基本功能函数
        public FiveEightSite()
        {
            // CreateSiteInstance replaces this template with its own instance after construction.
            CurrentTemplate = new FiveEightTemplate();
        }
        /// <summary>
        /// 检查输入的网址
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public override string check_input(string url)
        {
            // Any URL containing ".58.com/" passes. Only the exact string "ok" signals acceptance.
            if (!url.Contains(".58.com/"))
            {
                return "请输入您要下载的58同城信息地址";
            }
            return "ok";
        }
        public override bool init(string args)
        {
            // init only checks that args is non-empty.
            if (String.IsNullOrEmpty(args)) return false;
            return true;
        }
        public string cookie_string = "";
        /// <summary>
        /// 探测任务列表
        /// </summary>
        /// <returns></returns>
        public override bool detach_tasks()
        {
            string url = StartUrl;

            Set album = new Set();
            album.Url = StartUrl;
            SelectedSets.Add(album);

            return true;
        }
        /// <summary>
        /// 获取单个任务的图片列表
        /// </summary>
        /// <param name="set"></param>
        public override void detach_items(Set set)
        {
            // An empty response ends the method before the set is named.
            string html = webRequest.getStringData(set.Url, null, CurrentTemplate.CharSet);
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            string name = RegexHelper.MatchOnceSingleLine(html, "(?<=<h1.*?>).*?(?=<)");

            set.GenerateName(name.Trim());

            string photoJs = RegexHelper.MatchOnceSingleLine(html, "class=\"pic-list-wrap.*?</ul>");
            if (string.IsNullOrEmpty(photoJs)) return;
            
            // Entries are matched using the pattern the template supplies under the key
            // "ppdownloader.pattern".
            List<string> list = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", photoJs);
           
            for (int i = 0; i < list.Count; i++)
            {
                //没有开通VIP只给10张图片 
                if (set.Photos.Count > 10)
                {
                    if (string.IsNullOrEmpty(Global.Token)) return;
                }   
                string estr = list[i];


                // Takes the data-value URL and then drops the query string. The second pattern
                // only matches when a '?' is present.
                string src = RegexHelper.MatchOnceMultiLine(estr, "(?<=data-value=\").*?(?=\")");
                src = RegexHelper.MatchOnceMultiLine(src, ".*?(?=\\?)");

                // The item title is everything after "_58" in the trimmed URL.
                string title = RegexHelper.MatchOnceMultiLine(src, "(?<=_58).*");
               
                string folder_name = (i + 1).ToString();  
                // The extension is left empty for these items.
                string extName = "";
                set.AddPhoto(Item.createPhoto(set, title, i + 1, src, folder_name, extName));
            
            }
            return;
        }
        #endregion

    }

}
