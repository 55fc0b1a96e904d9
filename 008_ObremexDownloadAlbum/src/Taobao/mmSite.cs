/*
 * Collects photo albums from a user's album pages. check_input validates the typed URL; init then
 * extracts the user id and chooses between one album and the user's whole album list. detach_tasks
 * reads the start page to name the job, then fills PreviewSets, or SelectedSets for a single
 * album. detach_items walks an album's JSON photo list page by page and adds one mmPhoto per
 * record. UserId, set in init, is shared by every later request, so init must run before
 * detach_tasks and detach_items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Obremex.CommonLib.Util;
using System.Windows.Forms;
using Obremex.Download.Engine;
using Obremex.Download.Core;
using Obremex.CommonLib;
using Obremex.CommonLib.IO;
using Newtonsoft.Json.Linq;

namespace Obremex.Download.Album.Taobao
{
    public class mmSite : Site
    {
        public mmSite()
        {
            this.CurrentTemplate = new mmTemplate();
            // The request timeout is raised to 120000 for every request this site makes.
            this.webRequest.Timeout = 120000;
        }

        /// <summary>
        /// 平台站点id
        /// </summary>
        public string UserId
        {
            get
            {
                // UserId is stored in the Attributes collection, not in a field; reading it before
                // anything sets it yields an empty string.
                if (this.Attributes.Contains("UserId"))
                {
                    return this.Attributes["UserId"].ToString();
                }
                return "";
            }
            set
            {
                this.Attributes["UserId"] = value;
            }
        }

        public override string check_input(string url)
        {

            // First pattern: a path segment that follows the site host and is closed by a slash.
            // For a URL with no further slash, such as a user page ending in "12345.htm", the
            // second pattern takes the digits just before ".htm".
            string site = RegexHelper.MatchOnce(url, "(?<=http(s)?://mm.taobao.com/)(.*?)(?=/)"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (string.IsNullOrEmpty(site))
            {
                site = RegexHelper.MatchOnce(url, "(?<=mm.taobao.com/)\\d+(?=.htm)"
                    , RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (string.IsNullOrEmpty(site))
                {
                    // Either pattern matching is enough to accept the input; the returned text is
                    // the message shown when neither matches.
                    return "起始地址必须为https://mm.taobao.com/开头，支持：用户首页地址、单个相册地址下载。";
                }
            }

            // The raw URL is kept in UserArgs, and "ok" is the value that signals acceptance.
            this.UserArgs = url;

            return "ok";
        }

        public override bool init(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            // A user_id query value takes priority; otherwise the digits before ".htm" are used,
            // and init fails when neither is present.
            this.UserId = RegexHelper.MatchOnce(url, "(?<=user_id=)\\d+"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if(string.IsNullOrEmpty(this.UserId))
            {
                this.UserId = RegexHelper.MatchOnce(url, "(?<=mm.taobao.com/)\\d+(?=.htm)"
                    , RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if(string.IsNullOrEmpty(this.UserId))
                {
                    return false;
                }
            }

            // Cookies are then scoped to the single album host, replacing any domains left from an
            // earlier run.
            this.cookie_domains.Clear();
            this.cookie_domains.Add("mm.taobao.com");

            // model_album.htm and any unrecognised page both mean the user's full album list; only
            // album_photo.htm selects a single album.
            if(RegexHelper.HasMatch(url,"model_album.htm"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                this.Type = "Sets";
            }
            else if (RegexHelper.HasMatch(url, "album_photo.htm"
                  , RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                this.Type = "Album";
            }
            else
            {
                this.Type = "Sets";
            }

            // StartUrl and MainPageUrl are the same URL here; detach_tasks reads StartUrl.
            this.StartUrl = this.MainPageUrl = url;

            return true;
        }

        public override bool detach_tasks()
        {
            string url = this.StartUrl;
            bool isSSL = false;
            if (url.ToLower().StartsWith("https"))
            {
                isSSL = true;
            }

            string html = this.webRequest.getStringData(url
                            , this.cc, "gbk",2, true);

            // The display name comes from the first link text inside the breadcrumb block, and
            // falls back to the numeric UserId when there is none, giving for example a job name
            // made of the fixed prefix plus "12345".
            string title = RegexHelper.MatchOnceSingleLine(html, "mm-bread-crumbs.*?</div>");
            string userName = RegexHelper.MatchOnceMultiLine(title, "(?<=<a.*?>).*?(?=</a>)");
            if(string.IsNullOrEmpty(userName))
            {
                userName = this.UserId;
            }
            this.Name = "淘女郎_" + userName;

            // "Album", which init sets for album_photo.htm, is handled the same way as "Single".
            switch (this.Type)
            {
                case "Album":
                case "Single":
                    // A single album skips the preview step: whatever getAlbum added moves
                    // straight into SelectedSets, and PreviewSets is emptied.
                    this.getAlbum(url);
                    this.SelectedSets.AddRange(this.PreviewSets);
                    this.PreviewSets.Clear();
                    break;
                case "Sets":
                    // For an album list only PreviewSets is filled, leaving the choice of sets to
                    // the caller; a Type outside these cases adds nothing, yet true is still
                    // returned.
                    this.getAllSets(url);
                    break;
            }

            return true;
        }

        /// <summary>
        /// 获取单个套图
        /// </summary>
        /// <param name="url"></param>
        private void getAlbum(string url)
        {
            // Without an album_id in the URL no set is added, so the single-album path ends with
            // an empty selection.
            string id = RegexHelper.MatchOnce(url,"(?<=album_id=)\\d+"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (string.IsNullOrEmpty(id))return;

            Set set = new Set();
            set.Name = "";
            set.Index = 1;
            set.Id = id;
            set.Category = "";
            set.Url = url;
            set.PreviewUrl = "";
            // PhotoCount -1 marks the count as unknown until detach_items lists the photos.
            set.PhotoCount = -1;
            set.GenerateLocalAlbumFolderPhotoCount(this, true);
            set.HasRight = true;
            set.AuthMode = AuthMode.TryAuth;

            this.PreviewSets.Add(set);
        }

        /// <summary>
        /// 获取所有套图
        /// </summary>
        /// <param name="url"></param>
        private void getAllSets(string url)
        {
            int pageIndex = 1;
            while (true)
            {
                // Requests the list pages in order, starting from page 1, using the UserId found
                // in init.
                string url2 = string.Format("https://mm.taobao.com/self/album/open_album_list.htm?_charset=utf-8&user_id={0}&page={1}", this.UserId,pageIndex);
                string charset = "gbk";
                string html = this.webRequest.getStringData(url2
                    , this.cc, charset, 2,true);

                // The loop has three exits: an empty response (logged), a page with no album
                // cells, or GatherManager no longer running.
                if (string.IsNullOrEmpty(html))
                {
                    App.Log.OutputInfo(url2 + " return empty.");
                    break;
                }

                MatchCollection mc = RegexHelper.MatchSingleLine(html, "class=\"mm-photo-cell\".*?mm-photo-cell-bottom");
                foreach (Match m in mc)
                {
                    string title = RegexHelper.MatchOnceSingleLine(m.Value, "(?<=<h4>).*?(?=</h4>)");
                   // The album link and its title are both taken from the cell's h4 element.
                   string url3 = RegexHelper.MatchOnceMultiLine(title, "(?<=href=\").*?(?=\")");
                   string name = RegexHelper.MatchOnceSingleLine(title, "(?<=>).*?(?=<)");
                   name = StringHelper.removeControlChar(name);
                   string id = RegexHelper.MatchOnceMultiLine(url3, "(?<=album_id=)\\d+");
                   string pic = RegexHelper.MatchOnceMultiLine(m.Value, "(?<=img\\s+src=\").*?(?=\")");
                   string ss = RegexHelper.MatchOnceMultiLine(m.Value, "(?<=mm-pic-number\">\\()\\d+");
                   int photoCounts = -1;
                   // When the count text is missing or not a number, TryParse leaves photoCounts
                   // at 0, not -1.
                   if (int.TryParse(ss, out photoCounts)) { }
                  

                    Set set = new Set();
                    set.Name = name;
                    // The index keeps counting across pages: after 12 sets from earlier pages, the
                    // first set on the next page gets index 13.
                    set.Index = this.PreviewSets.Count + 1;
                    set.Id = id;
                    set.Category = "";
                    set.Url = "https:" + url3;
                    set.PreviewUrl = pic;
                    set.PhotoCount = photoCounts;
                    set.GenerateLocalAlbumFolderPhotoCount(this, true);
                    set.HasRight = true;
                    set.AuthMode = AuthMode.TryAuth;
                    this.PreviewSets.Add(set);
                }
                
               

                if (mc.Count == 0) break;

                if (!GatherManager.Instance.EnableRun) break;
                GatherManager.Instance.RunPause();

                // A pause between pages, applied only once a page has produced results.
                this.Delay(DelayType.partPage, -1);
                pageIndex++;
            }
        }

        /// <summary>
        /// 指定相册验证该相册是否有权下载
        /// </summary>
        /// <param name="previewAlbum"></param>
        /// <returns></returns>
        public override bool AuthAlbum(Set previewAlbum,out string msg)
        {
            // The check does not depend on the album passed in; it returns whatever OpenMainPage
            // reports for the site's main page.
            return OpenMainPage(out msg);
        }

        /// <summary>
        /// 根据相册获取图片列表数据
        /// </summary>
        /// <param name="set"></param>
        public override void detach_items(Set set)
        {
            // Links the set back to this site and marks it incomplete before any photos are
            // listed.
            set.Parent = this;
            set.Status = SetStatus.UnComplete;
            set.GenerateName(set.Name);

            // Returns without listing anything when gathering has already stopped.
            if (!GatherManager.Instance.EnableRun) return;
            GatherManager.Instance.RunPause();

            int pageIndex = 1;
            
            while(true)
            {
                // Each page is fetched through a JSONP callback URL and decoded with the
                // template's charset.
                string url = string.Format("https://mm.taobao.com/album/json/get_album_photo_list.htm?user_id={0}&album_id={1}&page={2}&callback=jsonp340", this.UserId, set.Id, pageIndex);
                string html = this.webRequest.getStringData(url, this.cc, this.CurrentTemplate.CharSet, 2, true);

                // Each photo record is the text from "userId" up to the next closing brace, so a
                // record that contains a nested object is cut short at its first brace.
                MatchCollection mc = RegexHelper.MatchSingleLine(html, "userId.*?}");
                foreach (Match m in mc)
                {
                    string v = m.Value;
                    string id = RegexHelper.MatchOnceMultiLine(v, "(?<=picId\":\")\\d+(?=\")");
                    string url2 = RegexHelper.MatchOnceMultiLine(v, "(?<=picUrl\":\").*?(?=\")");
                    // The URL kept is the first run from "//" up to a .jpg, .png or .gif ending in
                    // the record; it has no scheme.
                    url2 = RegexHelper.MatchOnceMultiLine(v, "//.*?((.jpg)|(.png)|(.gif))");
                    string name = RegexHelper.MatchOnceMultiLine(v, "(?<=des\":\").*?(?=\")");

                    // The photo index continues from the photos already in the set, so it runs 1,
                    // 2, 3 across all pages.
                    set.AddPhoto(mmPhoto.createPhoto(set, id
                        , set.Photos.Count + 1
                        , url2
                        , name));
                }

                // A page with no records ends the listing; otherwise the loop checks the run state
                // and waits before asking for the next page.
                if (mc.Count == 0) break;

                if (!GatherManager.Instance.EnableRun) break;
                GatherManager.Instance.RunPause();

                this.Delay(DelayType.partPage, -1);

                pageIndex++;
            }
          
        }


        public void createPhotos(Set set,string content)
        {
            // Removes JSON escaping from the quotes so the regexes below can match quoted keys and
            // values directly.
            content = content.Replace("\\\"", "\"");
            string id =RegexHelper.MatchOnce(content, "(?<=\"board_id\":(\\s+)?\").*?(?=\")"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline);

          string max_bookmark =  RegexHelper.MatchOnce(content, "(?<=\"board_layout\":(\\s+)?\"((default)|(places))\",.*?\"bookmarks\":(\\s+)?\\[\").*?(?=\")"
             , RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // The bookmark "-end-" marks the last page, and it is the only value that stops the
            // recursion at the end of this method.
            if(max_bookmark =="-end-")return;

          string url = RegexHelper.MatchOnce(content, "(?<=\"board_url\":(\\s+)?\").*?(?=\")"
                , RegexOptions.IgnoreCase | RegexOptions.Singleline);
          url = url.Replace("\\/", "/");
          // The braces are doubled so string.Format emits literal JSON braces; the request carries
          // the board id, the board URL and the current bookmark.
          string options = string.Format("{{\"options\":{{\"board_id\":\"{0}\",\"board_url\":\"{1}\",\"page_size\":null,\"prepend\":true,\"access\":[],\"board_layout\":\"default\",\"bookmarks\":[\"{2}\"]}},\"context\":{{}}}}",
                      id,url,max_bookmark
              );


            // The JSON options are URL-encoded because they travel as a query parameter.
            options = HttpUtility.UrlEncode(options);
            max_bookmark = "";

            string request_url = string.Format("http://www.mm.com/resource/BoardFeedResource/get/?source_url={0}&data={1}"
                , url, options);
            webRequest.SetHeaderValue("X-mm-AppState", "active");
            webRequest.SetHeaderValue("X-APP-VERSION", "3d6f913");
            webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
            webRequest.SetHeaderValue("X-NEW-APP", "1");
            webRequest.Refer = "http://www.mm.com/";
            content = webRequest.getStringData(request_url, this.cc, this.CurrentTemplate.CharSet, 2,true);
             // The response must be JSON with a resource_response object; otherwise the method
             // returns, and no more pages are requested.
             JObject jo = JObject.Parse(content);
             if (jo == null)
             {
                 return;
             }
             JObject resource_response_object= jo["resource_response"] as JObject;
             if (resource_response_object == null)
             {
                 return;
             }
           
             // When no global Token is set, collection stops once the set holds more than 10
             // photos.
             if (set.Photos.Count > 10 && string.IsNullOrEmpty(App.Global.Token)) return;

             // The template turns the response object into an array of photo objects; a null
             // result ends the paging.
             JArray jar = this.CurrentTemplate.RequestPhotos4Json("ppdownloader.pattern", resource_response_object.ToString(),"mm.1");

            if(jar == null)
            {
                return;
            }
            for (int i = 0; i < jar.Count; i++)
            {
                // Entries missing an id, an images object, an orig image or its url are skipped; a
                // missing title only leaves the name empty.
                JObject childObject = jar[i] as JObject;
                if (childObject == null) continue;

                id = "";
                JValue idObject = childObject["id"] as JValue;
                if (idObject == null) continue;
                id = idObject.Value as string;

                string name = "";
                JValue nameObject = childObject["title"] as JValue;
                if(nameObject != null)
                {
                    name = nameObject.Value as string;
                }
                JObject images_object = childObject["images"] as JObject;
                if (images_object == null) continue;
                JObject origin_object = images_object["orig"] as JObject;
                if (origin_object == null) continue;
                string url1 = "";
                JValue urlObject = origin_object["url"] as JValue;
               if (urlObject == null) continue;
               url1 = urlObject.Value as string;

                set.AddPhoto(mmPhoto.createPhoto(set, id
                                , set.Photos.Count + 1
                                , url1
                                , name));
            }
            // Calls itself on the new response, whose bookmark selects the next page; it stops at
            // "-end-", at a failed parse, at the token limit, or when the template returns no
            // array.
            this.createPhotos(set,content);     
        }
    }
}
