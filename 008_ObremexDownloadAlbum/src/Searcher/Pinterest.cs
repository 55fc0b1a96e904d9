/*
 * Registers a Pinterest pin-search downloader and turns one search URL into a single album whose
 * photos are collected page by page. PinterestTemplate describes the entry and creates
 * PinterestSite instances that point back to it. init must run before detach_tasks, because
 * detach_tasks reads the StartUrl that init sets. getSearch fetches the search page and stores its
 * HTML in the Set's Cache, and detach_items parses that cached HTML as the first page.
 * _detach_search then follows the nextBookmark value through the resource API until no usable
 * bookmark comes back, using the Keyword attribute that getSearch stored.
 */
using System;
using System.Linq;
using Obremex.Download.Core;
using System.Collections.Generic;
using Obremex.CommonLib.Util;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Web;
using Obremex.Download.Engine;
using Obremex.Gather;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obremex.Download.Album.Searcher
{
    /// <summary>
    /// Gallery-type template; CreateSiteInstance points each new site at this instance, so CharSet
    /// and the pyGet profiles come from it.
    /// </summary>
    public class PinterestTemplate : Template
    {
        public PinterestTemplate()
        {
            this.ButtonShowName = "Start";

            this.Name = "Pinterest-pins搜索";
            this.Number = "Pinterest.Search.Pins";
            this.Domain = "https://v.Pinterest.com";
            this.Remark = "支持Pins搜索批量下载";
            this.UserInputTip = "输入搜索网址";
            this.SettingShowName = "设置";
            this.HelpUrl = "http://downloader.example/help.htm";

            this.Type = TemplateType.Gallery; 
        }

        public override Site CreateSiteInstance()
        {
            PinterestSite site = new PinterestSite();
            site.CurrentTemplate = this;
            return site; 
        }

        public override DialogResult CallSetting()
        {
            Pinterest.SettingForm f = new Pinterest.SettingForm();
            return f.ShowDialog();
        }
    }

    public class PinterestSite : Site
    {
        public PinterestSite()
        {
            // Sets a default template so CurrentTemplate is set before CreateSiteInstance replaces
            // it; the 120000 ms timeout allows two minutes per request.
            CurrentTemplate = new PinterestTemplate();
            webRequest.Timeout = 120000;
        }

        public string Keyword
        {
            get { return GetAttributeStringValue("Keyword"); }
            set { SetAttributeStringValue("Keyword", value); }
        }

        public string Type
        {
            get
            {
                // Returns an empty string when the attribute was never set, which sends
                // detach_tasks to its default branch where nothing is detached.
                if (Attributes.Contains("Type"))
                {
                    return Attributes["Type"].ToString();
                }
                return "";
            }
            set
            {
                Attributes["Type"] = value;
            }
        }

        public override string check_input(string url)
        {
            // Accepts any input: a search URL passes unchanged, and anything else is stored in
            // UserArgs but is still reported as ok.
            if (url.Contains("/search/pins/?q="))
            {
                return "ok";
            }

            UserArgs = url;

            return "ok"; 
        }

        public override bool init(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }

            url = url.Replace("pinterest.ca", "pinterest.com");

            //搜索网址中的http://Pinterest.com转为http://www.Pinterest.com
            string domain = RegexHelper.MatchOnceMultiLine(url, @"(?<=http(s)?:)//(\w+\.)?pinterest.com(?=/)");

            // The bare domain or any subdomain such as v.pinterest.com becomes www, the host the
            // cookies, login and API calls are tied to.
            if (!String.IsNullOrEmpty(domain))
            {
                url = url.Replace(domain, "//www.pinterest.com");
            }

            // Cookies are collected for both the bare and www hosts; _detach_search later reads
            // the csrftoken cookie from the www host.
            cookie_domains.Clear();
            cookie_domains.Add("pinterest.com");
            cookie_domains.Add("www.pinterest.com");

            // Only search URLs get a Type; other URLs still pass init but produce no album in
            // detach_tasks.
            if (url.Contains("/search/pins/?q="))
            {
                Type = "Search";
            }

            StartUrl = MainPageUrl = url;

            return true;
        }

        public override bool detach_tasks()
        {
            string url = StartUrl;
            bool bSSL = false;
            if (url.ToLower().StartsWith("https"))
            {
                bSSL = true;
            }
            if (!DoLogin("www.pinterest.com", "_auth", "请参考官网教程查阅是否需要登录Pinterest网站账号，操作完成后按“确定已获取权限”按钮后继续", bSSL, "", ""))
            {
                return false;
            }

            string a = Type;

            switch (a)
            {
                case "Search":
                    {
                        getSearch(url);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }


            return true;
        }

        private void getSearch(string url)
        {
            // The search page HTML is the source of both the keyword and the first page of
            // results; an empty response leaves SelectedSets unchanged.
            string content = webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);

            if (String.IsNullOrEmpty(content))
            {
                return;
            }

            // Keyword keeps the text after q= as it appears in the page, still URL-encoded,
            // because _detach_search pastes it straight into an already encoded form body; only
            // the decoded copy is used for the names. Example: q=red%20shoes gives Keyword
            // red%20shoes and the name Pinterest搜索_red shoes.
            string result = RegexHelper.MatchOnceMultiLine(content, @"(?<=search/pins/\?q\=).*?(?=\"")");
            Keyword = result;

            result = HttpUtility.UrlDecode(result);

            Name = "Pinterest搜索_" + result;

            string id = result;
            string title = result;

            Set t = new Set();
            t.Name = title;
            t.Index = PreviewSets.Count + 1;
            t.Id = id;
            t.Category = "";

            t.Url = url;
            t.PreviewUrl = "";
            // -1 because no photo count is read from the page here.
            t.PhotoCount = -1;
            t.GenerateLocalAlbumFolderPhotoCount(this, true);
            t.HasRight = true;
            t.AuthMode = AuthMode.NoAuth;

            // The HTML is cached so detach_items can parse the first page without fetching it
            // again.
            t.Cache = content;

            // Added straight to SelectedSets, so no preview selection is needed; Index is still
            // counted from PreviewSets.
            SelectedSets.Add(t);
        }

        public override bool AuthAlbum(Set previewAlbum, out string msg)
        {
            return OpenMainPage(out msg);
        }

        public override void QueryAlbumsBySilent()
        {

        }

        public override void detach_items(Set set)
        {
            set.Parent = this;
            set.Status = SetStatus.Analysing;
            set.GenerateName(set.Name);

            string content = set.Cache;

            //仅首页支持更改数目
            detach_first_page(set, content);

            // The (\s+)? part allows whitespace between the colon and the quoted bookmark value.
            string bookmarks = RegexHelper.MatchOnceMultiLine(content, @"(?<=\""nextBookmark\"":(\s+)?\"").*?(?=\"")");

            _detach_search(set, bookmarks);
        }

        public void detach_first_page(Set set, string content)
        {
            // The basic pyGet profile extracts entities from the page HTML; entries without a URL
            // are skipped without taking an index, so the indices stay consecutive.
            List<FileEntity> photos = CurrentTemplate.pyGet<List<FileEntity>>("basic", "photos", content, null);

            int index = 1;
            foreach (var photo in photos)
            {
                string picname = photo.Name;
                string imgurl = photo.Url;
                string id = photo.Id;

                if (String.IsNullOrEmpty(imgurl))
                {
                    continue;
                }

                set.AddPhoto(Item.createPhoto(set, id, index, imgurl, picname));

                index++;
            }
        }

        public void _detach_search(Set set, string bookmarks)
        {
            // Checked before every page, so a stop request ends the recursion; RunPause is called
            // before each request.
            if (!GatherManager.Instance.EnableRun)
            {
                return;
            }
            GatherManager.Instance.RunPause();

            string api = "https://www.pinterest.com/resource/BaseSearchResource/get/";
            // The body is already percent-encoded: Keyword fills both the source_url query and the
            // JSON query field, and the bookmark goes into the bookmarks array, so Keyword must
            // stay in its encoded form.
            string post = String.Format("source_url=%2Fsearch%2Fpins%2F%3Fq%3D{0}&data=%7B%22options%22%3A%7B%22bookmarks%22%3A%5B%22{1}%22%5D%2C%22auto_correction_disabled%22%3Afalse%2C%22corpus%22%3Anull%2C%22customized_rerank_type%22%3Anull%2C%22filters%22%3Anull%2C%22page_size%22%3Anull%2C%22query%22%3A%22{0}%22%2C%22query_pin_sigs%22%3Anull%2C%22redux_normalize_feed%22%3Afalse%2C%22rs%22%3A%22direct_navigation%22%2C%22scope%22%3A%22pins%22%2C%22article%22%3Anull%7D%2C%22context%22%3A%7B%7D%7D", Keyword, bookmarks);

            webRequest.Refer = "https://www.pinterest.com/";
            webRequest.SetHeaderValue("Origin", "https://www.pinterest.com");
            webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
            webRequest.SetHeaderValue("X-CSRFToken", base.GatherManager.cookieManager.GetCookieValue("www.pinterest.com", "csrftoken"));
            webRequest.SetHeaderValue("X-APP-VERSION", "9d2e8e3");
            webRequest.SetHeaderValue("X-Pinterest-AppState", "active");

            string content = webRequest.PostData(api, post, cc, CurrentTemplate.CharSet, 2);

            if (String.IsNullOrEmpty(content))
            {
                return;
            }

            // Escaped quotes are turned into plain quotes before the vip profile parses the
            // response.
            content = content.Replace("\\\"", "\"");

            List<FileEntity> photos = CurrentTemplate.pyGet<List<FileEntity>>("vip", "photos", content, null);

            int index = 1;
            foreach (var photo in photos)
            {
                string picname = photo.Name;
                string imgurl = photo.Url;
                string id = photo.Id;

                if (String.IsNullOrEmpty(imgurl))
                {
                    continue;
                }

                set.AddPhoto(Item.createPhoto(set, id, index, imgurl, picname));
                index++;
            }

            bookmarks = CurrentTemplate.pyGet<string>("vip", "bookmarks", content, null);

            //bookmarks为空或长度小于20，代表无结果
            if (!String.IsNullOrEmpty(bookmarks) && bookmarks.Length > 20)
            {
                Delay(DelayType.PageSite, -1);

                _detach_search(set, bookmarks);
            }
        }
    }
}
