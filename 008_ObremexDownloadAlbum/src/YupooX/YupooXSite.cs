/*
 * Gathers one account's albums and photos for the download engine, taking most page details from
 * the template's scripted rules via pyGet. init loads cookie domains, the user name and the
 * address type. detach_tasks then reads the start page and either lists the albums it finds into
 * PreviewSets or queues the single album named in the URL. detach_items later pages through one
 * album recursively, adding a cover item and one item per matched photo or video. The loops check
 * GatherManager's EnableRun and call RunPause, so a stopped run ends between requests and a paused
 * run waits.
 */
using System;
using System.Collections.Generic;
using Obremex.Download.Core;
using Obremex.CommonLib.Util;
using Obremex.CommonLib.App;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Obremex.Download.Engine;
using Newtonsoft.Json.Linq;
using Obremex.Gather;


namespace Obremex.Download.Album.YupooX
{
    public class YupooXSite :Site
    {
        /// <summary>
        /// This default template is replaced by CreateSiteInstance. detach_tasks later raises both
        /// timeouts to 20000.
        /// </summary>
        public YupooXSite()
        {
            CurrentTemplate = new YupooXTemplate();
            webRequest.Timeout = 10000;
            webRequest.IOTimeout = 20000;
        }
        /// <summary>
        /// Kept in the site's attribute store under the key "UserName". _detach_photos uses it as
        /// the subdomain of every album page request.
        /// </summary>
        private string UserName
        {
            get { return this.GetAttributeStringValue("UserName"); }
            set { this.SetAttributeStringValue("UserName", value); }
        }
        /// <summary>
        /// The url is the input for all three rule lookups. Each call appends the domains again.
        /// With no user name it returns false before Type is set.
        /// </summary>
        public override bool init(string url)
        {
            cookie_domains.AddRange(CurrentTemplate.pyGet<List<string>>("sys", "domains", url, null));

            UserName = CurrentTemplate.pyGet<string>("basic", "userName", url, null);
            if (string.IsNullOrEmpty(UserName))
                return false;
            //取得地址类型
            Type = CurrentTemplate.pyGet<string>("sys", "type", url, null);
            return true;
        }
        /// <summary>
        /// loginUrl is ignored; the form always opens the fixed login page. The result is whether
        /// the form reports success.
        /// </summary>
        public override bool Login(string loginUrl = "")
        {
            if (!base.CallLoginForm(cookie_domains, "登录成功后点“确认已获得权限”按钮来获得访问权限", "http://x.yupoo.com/login/", "", false, "", ""))
            {
                return false;
            }
            return true;

        }


        public override bool detach_tasks()
        {

            // The start_url rule receives Type and the user-entered StartUrl, so the page fetched
            // can differ from StartUrl.
            string _startUrl = CurrentTemplate.pyGet<string>("basic", "start_url", Type, StartUrl);

            webRequest.IsAllowAutoRedirect = true;//控制是否自动回发

            // These settings stay on the shared webRequest, so every later request in this site
            // also uses 20000.
            webRequest.IOTimeout = webRequest.Timeout = 20000;
            string _content = webRequest.getStringData(_startUrl, this.cc, CurrentTemplate.CharSet,  RequestMethod.Get, true);
            // When the page says browsing is closed, the user logs in through the form at
            // StartUrl. The page is then fetched once more with the cookies in cc, and that second
            // copy is used as is.
            if (_content.Contains("已经关闭主页浏览权限"))
            {
                if (!CallLoginForm(cookie_domains, "需要登录又拍账号，登录成功后点“确认已获得权限”按钮来获得访问权限", StartUrl, "", false, "", ""))
                {
                    return false;
                }
                _content = webRequest.getStringData(_startUrl, this.cc, CurrentTemplate.CharSet,  RequestMethod.Get, true);

            }

            //取得用户昵称
            string userNickName = RegexHelper.MatchOnceMultiLine(_content, @"(?<=showheader__nickname"">).*?(?=<)");
            // Name changes only when a nickname is found, after Site.CheckName has processed it.
            if (!string.IsNullOrEmpty(userNickName))
            {
                this.Name = "又拍图片管家_" + Site.CheckName(userNickName);
            }


            // mainpage, shop and category all list albums into PreviewSets and set StartIsSet.
            // album queues a single Set whose Id is the digits after /albums/, e.g.
            // ".../albums/12345?x" gives "12345". Any other Type adds nothing, and the method
            // still returns true.
            switch (Type)
            {
                case "mainpage":
                case "shop":
                    //分析首页所有相册
                    detach_all_albums(_content);
                    StartIsSet = true;

                    break;
                case "category":
                    StartIsSet = true;
                    detach_all_albums(_content);
                    break;

                case "album":
                    {
                        Set _set = new Set();

                        _set.Id = RegexHelper.MatchOnceMultiLine(_startUrl, @"(?<=/albums/)\d+");
                        _set.Url = _startUrl;
                        SelectedSets.Add(_set);

                    }

                    break;
            }



            return true;
        }



        /// <summary>
        /// 静默模式下，可以不用订制查询规则，直接查询
        /// </summary>
        public override void QueryAlbumsBySilent()
        {
            // Only clears PreviewSets; no albums are queried here.
            PreviewSets.Clear();
        }

        /// <summary>
        /// 从分类表中提取相册
        /// </summary>
        /// <param name="url"></param>
        private void v_queryPreview4Category(string url)
        {
            // The page count comes from the text of the link with class "end"; without that link
            // only the first page is read. Later pages are built as url + "pageN/", so url must
            // end in "/": with end text 3, pages 2 and 3 are fetched.
            string _content = webRequest.getStringData(url, this.cc, CurrentTemplate.CharSet,  RequestMethod.Get, true);
            detach_all_albums(_content);

            //计算总页数
            string pattern1 = @"(?<=class\=""end"">)(.*?)(?=</a>)";

            Match match1 = Regex.Match(_content, pattern1,
                        RegexOptions.Singleline);

            if (!match1.Success)
                return;
            int _totalPageSize = 0;
            int.TryParse(match1.Value, out _totalPageSize);

            // The delay is in seconds and defaults to 1, so "1.5" sleeps 1500 ms between pages.
            string _delay = Global.config.getValue("YupooX.Delay");
            if (string.IsNullOrEmpty(_delay))
            {
                _delay = "1";
            }
            //依次取其余分页的数据
            for (int i = 2; i <= _totalPageSize; i++)
            {
                if (!GatherManager.Instance.EnableRun)
                    return;
                GatherManager.Instance.RunPause();
                string _url = string.Format("{0}page{1}/", url, i);

                _content = webRequest.getStringData(_url, this.cc, CurrentTemplate.CharSet, RequestMethod.Get, true);
                detach_all_albums(_content);

                Thread.Sleep((int)(1000.00 * Double.Parse(_delay)));
            }
        }

        /// <summary>
        /// 分析在当前页面下的所有相册
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private bool detach_albums_in_page(string content)
        {
            // The albums rule parses the page. An album is skipped when its name, after HTML
            // removal and trimming, is empty, or when its URL is empty.
            List<SetEntity> albums = CurrentTemplate.pyGet<List<SetEntity>>("basic", "albums", content, null);

            
        
            foreach (var _album in albums)
            {

                string setId = _album.Id;
                //相册名称
                string setName = _album.Name;
                setName = HtmlHelper.removeHtmlCode(setName);
                setName = setName.Trim();
                if (string.IsNullOrEmpty(setName))
                {
                    continue;
                }

                string href = _album.Url;
                if (string.IsNullOrEmpty(href))
                {
                    continue;
                }
                //预览图
                string prevImgUrl = _album.PrivewUrl;
                //设置配图数
                int imgNums = _album.Count;

                Set _set = new Set();
                _set.Name = HtmlHelper.removeHtmlCode(setName);
                _set.Id = setId.ToString();
                // Counting from PreviewSets keeps the numbering continuous across pages.
                _set.Index = PreviewSets.Count + 1;
                _set.Category = _album.Category;

                _set.Url = href;

                _set.PreviewUrl = prevImgUrl;
                _set.PhotoCount = imgNums;
                _set.HasRight = true;
                _set.AuthMode = AuthMode.None;
                _set.GenerateLocalAlbumFolderPhotoCount(this, false);

                PreviewSets.Add(_set);

            }
            // True whenever the rule returned any albums, even if every one was skipped.
            // detach_all_albums uses this to decide whether to look for a next page.
            return albums.Count > 0;

        }

        /// <summary>
        /// 分析页面中所有的相册
        /// </summary>
        /// <param name="content"></param>
        private void detach_all_albums(string content)
        {


            //提取本页包含的相册
            if (!detach_albums_in_page(content))
                return;

            //提取下一页的地址
           
            string nextUrl = CurrentTemplate.pyGet<string>("vip", "category_next_url", content, null);

            // The next page is always fetched as UTF-8. Recursion goes one level per page and
            // stops at a page with empty content or no albums.
            string _content = webRequest.getStringData(nextUrl, this.cc, "utf-8", RequestMethod.Get, true);
            if (!string.IsNullOrEmpty(_content))
            {
                Delay(DelayType.Normal, -1);
                detach_all_albums(_content);
            }
        }



        /// <summary>
        /// 提取所有的图片
        /// </summary>
        /// <param name="set"></param>
        public override void detach_items(Set set)
        {
            // The uid comes from a hidden input named uid and defaults to "1". The album id is the
            // digits after "albums/" in set.Url. Paging starts at page 1.
            string _content = webRequest.getStringData(set.Url, this.cc, "utf-8", RequestMethod.Get, true);

            string host = RegexHelper.MatchOnceMultiLine(_content, @"(?<=window.WEBSITE=\"").*?(?=\"")");
            string pre_path = RegexHelper.MatchOnceMultiLine(_content, @"(?<=window.PRE_PATH=\"").*?(?=\"")");

            string uid = RegexHelper.MatchOnceMultiLine(_content, @"(?<=name=uid.*?value=).*?(?=>)");

            if (string.IsNullOrEmpty(uid))
            {
                uid = "1";
            }

            string url = set.Url;


            string albumId = RegexHelper.MatchOnceMultiLine(url, @"(?<=albums/)\d+");


            _detach_photos(set, albumId, uid, 1);


        }
        private void _detach_photos(Set set, string albumId, string uid, int page)
        {
            if (!GatherManager.Instance.EnableRun)
                return;
            GatherManager.Instance.RunPause();
            bool group = false;
            string categoryId = "";
            // The setting defaults to "1". When it is "1", the referrercate id from set.Url is
            // sent back in the query; if set.Url has none, the parameter goes out empty.
            string cateFolder = Global.config.getValue("Yupoo.CreateCategoryFolder");
            if (string.IsNullOrEmpty(cateFolder))
            {
                cateFolder = "1";
            }
            group = cateFolder == "1" ? true : false;

            if (group)
            {
                categoryId = RegexHelper.MatchOnceMultiLine(set.Url, @"(?<=referrercate=)\d+");

            }

            // For example, UserName abc, album 123, uid 1, page 2 and category 9 request subdomain
            // abc with query uid=1&page=2&referrercate=9.
            string url = string.Format("http://{0}.x.yupoo.com/albums/{1}?uid={2}&page={3}{4}", UserName, albumId, uid, page, group?"&referrercate=" + categoryId : "");

            string _content = webRequest.getStringData(url, this.cc, "utf-8", RequestMethod.Get, true);


            if (!string.IsNullOrEmpty(_content))
            {
                // The rule gets the page and the set, and its return value is discarded.
                CurrentTemplate.pyGet<object>("basic", "detach_items", _content, set);

                // The cover's src is taken from the gallerycover block. When it is found, an item
                // with id "cover" and title 封面 takes the next position after the items already
                // added.
                string coverHtml = RegexHelper.MatchOnceSingleLine(_content, "showalbumheader__gallerycover.*?</div>");

                //取得封面图片
                string coverUrl = RegexHelper.MatchOnceMultiLine(coverHtml, "(?<=src=\").*?(?=\")");
                string photoId = "cover";
                //取扩展名
                string extName = CurrentTemplate.pyGet<string>("basic", "extName", coverUrl, null);


                if (!string.IsNullOrEmpty(coverUrl))
                {

                    //添加封面
                    Item cover = Item.createPhoto(set, photoId, set.Photos.Count + 1, coverUrl, "封面", extName, "");
                    cover.Refer = set.Url;
                    set.AddPhoto(cover);
                }

                _detach_photos_in_page(set, _content);
            }

            Delay(DelayType.Normal, -1);

            string nextPageUrl = "";
            // The next page number is the digits after page=, read after HTML decoding. For
            // example, "&amp;page=3" becomes "&page=3" and gives 3. When no number is found, a
            // message is logged and the recursion ends.
            string nextUrl = CurrentTemplate.RequestPhotoNextPageUrl(_content);

            if (!string.IsNullOrEmpty(nextUrl))
            {
                //此url中含有&amp;, 需要转换一下才能正常提取分页信息
                nextUrl = HttpUtility.HtmlDecode(nextUrl);
                nextPageUrl = RegexHelper.MatchOnceMultiLine(nextUrl, "(?<=page=)\\d+");
            }
            if (string.IsNullOrEmpty(nextPageUrl))
            {
                Log.OutputInfo("未提取到分页信息");
            }
            else
            {
                int next_Page = -1;
                if (!int.TryParse(nextPageUrl, out next_Page))
                    return;
                //继续下一页
                _detach_photos(set, albumId, uid, next_Page);
            }




        }


        private void _detach_photos_in_page(Set set, string content)
        {
            //>10张时需要登录查看大图
            if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token))
                return;

            // Each entry is the HTML of one item, matched by the template's ppdownloader.pattern.
            List<string> listMatch = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", content, "");

            //取配置
            string downType = Global.config.getValue("Yupoo.DownloadType");

            foreach (string itemHtml in listMatch)
            {
                if (!GatherManager.Instance.EnableRun)
                {
                    break;

                }
                GatherManager.Instance.RunPause();

                string photoUrl = RegexHelper.MatchOnceMultiLine(itemHtml, "(?<=data-src=\").*?(?=\")");
                // "Orignal", spelled this way, switches to data-origin-src. "Normal" rewrites
                // ".../big.jpg" to ".../medish.jpg". Any other value keeps data-src.
                if (downType == "Orignal")
                {
                    photoUrl = RegexHelper.MatchOnceMultiLine(itemHtml, "(?<=data-origin-src=\").*?(?=\")");

                }
                else if (downType == "Normal")
                {
                    //中图：data-origin-src中包含了/big的地址，只需要替换/big成 /medish即可得到中图
                    photoUrl = photoUrl.Replace("/big.", "/medish.");

                }

                //取得图片ID
                string photoId = RegexHelper.MatchOnceMultiLine(itemHtml, "(?<=data-photoid=\").*?(?=\")");

                //取得图片标题
                string title = RegexHelper.MatchOnceMultiLine(itemHtml, @"(?<=<h3\s+title=\"").*?(?=\"")");

                //显示时间
                string time = RegexHelper.MatchOnceMultiLine(itemHtml, @"(?<=<time.*?>).*?(?=<)");


                //描述
                string Descrition = title;

                DateTime date = new DateTime(2010, 1, 1);

                // Time text that does not parse gets a fixed fallback date.
                if (!DateTime.TryParse(time, out date))
                    date = new DateTime(2010, 1, 1);

                // Entries with no URL are skipped. This also catches "Orignal" items that have no
                // data-origin-src.
                if (string.IsNullOrEmpty(photoUrl))
                    continue;

                string _type = RegexHelper.MatchOnceMultiLine(itemHtml, "(?<=data-type=\")(.*?)(?=\")");

                // For videos the URL is the page-wide VIDEO_ORIGIN followed by the item's
                // data-path.
                if (_type == "video")
                {
                    photoUrl = RegexHelper.MatchOnceMultiLine(itemHtml, "(?<=data-path=\")(.*?)(?=\")");

                    string video_host = RegexHelper.MatchOnceMultiLine(content, "(?<=VIDEO_ORIGIN=\")(.*?)(?=\")");
                    photoUrl = video_host + photoUrl;

                }

                //取扩展名
                string extName = CurrentTemplate.pyGet<string>("basic", "extName", photoUrl, null);

                // The title is also used as the description, and the position is the next one
                // after the existing items.
                Item photo = Item.createPhoto(set, photoId, set.Photos.Count + 1, photoUrl, title, extName, photoUrl, date, Descrition);
                photo.Refer = set.Url;
                set.AddPhoto(photo);
            }




        }



    }
}
