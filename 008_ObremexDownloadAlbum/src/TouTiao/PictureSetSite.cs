/*
 * Turns a Toutiao article address into a single Set filled with photo Items scraped from the page.
 * check_input accepts only addresses containing the toutiao.com host, init rejects only an empty
 * argument, and detach_tasks wraps StartUrl in one Set. detach_items then fetches that Set's page
 * and handles two layouts, a gallery block and an article block. Each layout names the Set from
 * its title and collects photos with the template's pattern.
 */
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using System;
using System.Collections.Generic;

namespace Obremex.Download.Album.TouTiao
{
    public class PictureSetSite : Site
    {
        public string cookie_string = "";
        public PictureSetSite()
        {
            // The template created here is replaced when PictureSetTemplate.CreateSiteInstance
            // assigns itself to the new site.
            CurrentTemplate = new PictureSetTemplate();
        }

        public override string check_input(string url)
        {
            // Any address without this host substring gets the prompt message; callers receive
            // "ok" only on a match.
            if (!url.Contains("//www.toutiao.com/"))
            {
                return "请输入您要下载的头条文章地址";
            }
            return "ok";
        }

        public override bool init(string args)
        {
            if (string.IsNullOrEmpty(args))
                return false;
            return true;
        }

        public override bool detach_tasks()
        {
            //因为返回了一个集
            Set setMeiZi = new Set();
            setMeiZi.Url = StartUrl;
            SelectedSets.Add(setMeiZi);
            return true;
        }

        public override void detach_items(Set set)
        {
            this.webRequest.IsAllowAutoRedirect = true;
            // Redirects are followed so a redirected address still yields a page body; an empty
            // response leaves the Set without photos.
            string val = this.webRequest.getStringData(set.Url, null, this.CurrentTemplate.CharSet, 2);
            if (string.IsNullOrEmpty(val))
                return;
            // Text between galleryInfo and share_url marks a gallery page; when it is absent, the
            // article branch below is used.
            string htmlCode = RegexHelper.MatchOnceSingleLine(val, "(?<=galleryInfo).*?(?=share_url)");
            if (!string.IsNullOrEmpty(htmlCode))
            {
                // Escaped quotes and escaped slashes are undone so the title and url patterns
                // below match plain characters.
                htmlCode = htmlCode.Replace("\\\"", "\"");
                htmlCode = htmlCode.Replace("\\\\/", "/");
                string title1 = RegexHelper.MatchOnceSingleLine(htmlCode, "(?<=title:\\s+').*?(?=')");
                set.GenerateName(title1.Trim());
                List<string> stringList = this.CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", htmlCode, "");
                // The counter gives each photo a 1-based number and also its string index.
                int num1 = 1;
                foreach (string s in stringList)
                {
                    // Without a Global.Token, the loop stops once the Set holds more than ten
                    // photos; the check runs before each add, so at most 11 photos are added.
                    if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token))
                        return;
                    string input = s;
                    string val1 = RegexHelper.MatchOnceMultiLine(input, "(?<=url\":\").*?(?=\")");
                    // The file name is the text after pgc-image/ up to the next backslash, and the
                    // extension is left empty.
                    string name = RegexHelper.MatchOnceMultiLine(val1, "(?<=pgc-image/).*?(?=\\\\)");
                    string index = num1.ToString();
                    string extension = "";
                    set.AddPhoto(Item.createPhoto(set, name, num1, val1, index, extension));
                    ++num1;
                }
            }
            else
            {
                // The article layout is the text between articleInfo and itemId; it is
                // HTML-decoded only after the title has been read.
                htmlCode = RegexHelper.MatchOnceSingleLine(val, "(?<=articleInfo).*?(?=itemId)");
                htmlCode = htmlCode.Replace("\\\"", "\"");
                htmlCode = htmlCode.Replace("\\\\/", "/");
                string title2 = RegexHelper.MatchOnceSingleLine(htmlCode, "(?<=title:\\s+').*?(?=')");
                set.GenerateName(title2.Trim());
                htmlCode = HtmlHelper.converHtmlCode(htmlCode);
                List<string> stringList = this.CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", htmlCode, "");
                int num2 = 1;
                foreach (string s in stringList)
                {
                    if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token))
                        return;
                    string input1 = s;
                    string input2 = input1;
                    // Each name is the text after large/, and every photo gets a .jpg extension.
                    string name = RegexHelper.MatchOnceMultiLine(input2, "(?<=large/).*?(?=\")");
                    string index = num2.ToString();
                    string extension = ".jpg";
                    set.AddPhoto(Item.createPhoto(set, name, num2, input2, index, extension));
                    ++num2;
                }
            }
        }
    }
}
