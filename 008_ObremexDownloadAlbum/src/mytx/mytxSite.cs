/*
 * Gathers product photos from a shop site for the download engine. First, init sorts the start URL
 * into a single product or a category listing. Next, detach_tasks either queues the product as one
 * selected set or walks every listing page, adding each product to PreviewSets. Later,
 * detach_items fetches one set's product page and adds thumbnail, main, SKU, description and, when
 * asked, home-page photos. Relative links are joined to one fixed host, and pages that show a
 * login marker can trigger a new login with reset cookies.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obremex.CommonLib.Util;
using Obremex.Download.Engine;
using Obremex.Download.Core;
using System.Net;
using Obremex.Download.Core.Net;
using System.Collections;
using Obremex.CommonLib.Net;
using Newtonsoft.Json;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Media;
using Obremex.CommonLib.IO;
using Obremex.Download.Engine.Util;
namespace Obremex.Download.Album.mytx
{
    public class mytxSite : Site
    {
        public mytxSite()
        {
            // The template supplies the charset, login flag, domain and photo-matching patterns
            // used by every later request.
            CurrentTemplate = new mytxTemplate();
        }
        
        public override string check_input(string url)
        {
            Match m = Regex.Match(url, @"http(s)?://(.*?).mytx.c(n|om)");
            if (!m.Success)
            {
                return "必须输入mytx.com网址的产品地址";
            }
            return "ok";
        }
        /// <summary>
        /// Must run before detach_tasks. It clears the attributes, including Domain, and then
        /// stores StartUrl and sets Type. Returns false for URLs that don't start with http or that
        /// have neither key.
        /// </summary>
        public override bool init(string url)
        {
            Attributes.Clear();
            StartUrl = url;
            Match m = Regex.Match(url, @"http(s)?://(.*?)/");
            if (m.Success)
            {
                SetAttributeStringValue("UrlPrefix", m.Value);
            }
            if (!url.StartsWith("http"))
                return false;
            string parten = @"productId=(.*?)";
            string parten2 = @"categoryId=(.*?)";
            // The lazy group at the end of each pattern can match nothing, so the test only asks
            // whether "productId=" or "categoryId=" appears. productId is checked first, so a URL
            // that has both keys becomes "item".
            if (RegexHelper.HasMatch(url, parten, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                Type = "item";
                return true;
            }
            else if (RegexHelper.HasMatch(url, parten2, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                Type = "category";
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Kept in the attribute bag under "Domain". Clearing the attributes in init empties it
        /// until detach_tasks sets it again.
        /// </summary>
        public string Domain
        {
            get
            {
                return GetAttributeStringValue("Domain");
            }
            set
            {
                SetAttributeStringValue("Domain", value);
            }
        }
        /// <summary>
        /// Relies on StartUrl and Type from init, and sets Domain from the start URL. For a
        /// category, all listing pages are walked now into PreviewSets. For an item, the URL
        /// becomes one selected set with index 1, whose photos are added later by detach_items. Any
        /// other Type adds nothing but still returns true.
        /// </summary>
        public override bool detach_tasks()
        {
            string url = StartUrl;
            Domain = Obremex.CommonLib.Net.Uri.getDomain(url);
            // Cookies are tracked for both the fixed site domain and the start URL's own domain.
            cookie_domains.Add("mytx.com");
            cookie_domains.Add(Domain);
            bool IsHttps = false;
            if (url.ToLower().StartsWith("https"))
            {
                IsHttps = true;
            }
            switch (Type)
            {
                case "category":
                   
                    getAlbumsByCategory(url, "");
                    StartIsSet = true;
                    break;
                case "item":
                    Set set = new Set();
                    set.Url = url;
                    set.Index = 1;
                    SelectedSets.Add(set);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Uses the same two marker texts that CheckNeedLogin reacts to.
        /// </summary>
        private bool IsNeedLogin(string content)
        {
            if (content.Contains("loginPassport")
                || content.Contains("checkcode"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// When the page holds the login or check-code marker, it drops the cookie container,
        /// resets the cookie domains and cookie manager, and calls DoLogin. It then fetches url
        /// again with refer as the referrer. Returns the new page, the unchanged content when no
        /// marker is present, or an empty string if login fails. Both branches run the same steps,
        /// and the login marker is tested first.
        /// </summary>
        private string CheckNeedLogin(string content, string url, string refer)
        {
            if (content.Contains("loginPassport"))
            {
                // Clearing cc and replacing the cookie manager means the refetch does not carry
                // the cookies that led to the login page.
                this.cc = null;
                cookie_domains.Clear();
                cookie_domains.Add("mytx.com");
                cookie_domains.Add(Domain);
                GatherManager.cookieManager = new CookieManager();
                if (!DoLogin(Domain, CurrentTemplate.LoginFlag,
                    "整店、分类有时需要登录账号，登录后点“确认已获得权限”按钮来获得全部宝贝",
                    false,
                    "", "", ""))
                {
                    return "";
                }
                webRequest.Refer = refer;
                content = webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);
            }
            else if (content.Contains("checkcode"))
            {
                this.cc = null;
                cookie_domains.Clear();
                cookie_domains.Add("mytx.com");
                cookie_domains.Add(Domain);
                GatherManager.cookieManager = new CookieManager();
                if (!DoLogin(Domain, CurrentTemplate.LoginFlag,
                    "整店、分类有时需要登录账号，登录后点“确认已获得权限”按钮来获得全部宝贝",
                    false,
                    "", "", ""))
                {
                    return "";
                }
                webRequest.Refer = refer;
                content = webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);
            }
            return content;
        }
        /// <summary>
        /// 整店
        /// </summary>
        private void getAlbumsByShop(string url)
        {
            // A whole shop is walked exactly like a category listing, starting with an empty
            // referrer.
            this.getAlbumsByCategory(url, "");
        }
        /// <summary>
        /// Takes the text from the "shop-info" element up to the next &lt;span, then the link text
        /// inside it. Name becomes a fixed prefix plus that trimmed text. If either match fails,
        /// Name is left unchanged.
        /// </summary>
        private void getShopName(string content)
        {
            Match m = Regex.Match(content, @"(?<=""shop-info"">).*?(?=<span)",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
            {
                Match m2 = Regex.Match(m.Value, @"(?<=>).*?(?=</a>)",
                 RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (m2.Success)
                    Name = "阿里速卖通_" + m2.Value.Trim();

            }
        }
        /// <summary>
        /// Fetches one listing page, adds its products to PreviewSets, and then calls itself for
        /// each next-page link. Pages are therefore visited in order, and the recursion gets one
        /// level deeper per page. It returns early when the run is disabled or the page comes back
        /// empty. The Refer header is cleared for every listing request.
        /// </summary>
        private void getAlbumsByCategory(string url, string refer)
        {
            if (GatherManager.Instance.EnableRun == false)
                return;
            GatherManager.Instance.RunPause();
            webRequest.IsAllowAutoRedirect = true;
            webRequest.Refer = "";
            string content = webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);
            if (string.IsNullOrEmpty(content))
                return;
            
            getShopName(content);
            detachAlbumsByCategoryPage(content);
            ///翻页
            string r = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""page"").*?(?=</div>)");
            // Paging is read only from the block after class="page" up to its closing div. If that
            // block is missing, the page is treated as the last one.
            if (string.IsNullOrEmpty(r))
                return;
            MatchCollection aMatch = RegexHelper.MatchSingleLine(r, "(?<=<a).*?(?=</a>)");
            foreach (Match m in aMatch)
            {
                string a = m.Value;
                // Every pager anchor that contains "page-next" is followed, each with its own
                // recursive fetch.
                if (a.ToLower().Contains("page-next"))
                {
                    // Waits for the page delay before requesting the next listing page.
                    Delay(DelayType.PAGE, -1);
                    String nextUrl = RegexHelper.MatchOnceMultiLine(a, "(?<=href=\").*?(?=\")");
                    // Only relative links get the host prefix and the "&amp;" decoding; an
                    // absolute href is followed as written.
                    if (nextUrl.StartsWith("/"))
                    {
                        nextUrl = nextUrl.Replace("&amp;", "&");
                        nextUrl = "http://sampleshop.mytx.example" + nextUrl;

                    }
                    // The current listing URL is passed on as the referrer argument for the next
                    // page.
                    getAlbumsByCategory(nextUrl, url);
                }
            }
        }
        private void detachAlbumsByCategoryPage(string content)
        {
            // Parsing is limited to the product list region that ends at the pager. Each product
            // picture block gives the set name from its title attribute and the URL from its href.
            // Blocks without a title are skipped, and a block without an href gets an empty URL.
            string r = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""category_pro_list"").*?(?=class=""page"")");
            MatchCollection mc = RegexHelper.Match(r, @"(?<=class=""category_pro_pic).*?(?=</div)",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);

            foreach (Match m in mc)
            {
                string item = m.Value;

                Match m2 = Regex.Match(item, @"(?<=title="")(.*?)(?="")");
                if (!m2.Success)
                {
                    continue;
                }
                string albumurl = "";
                Match m4 = Regex.Match(item, @"(?<=href="").*?(?="")");
                if (m4.Success)
                {
                    albumurl = m4.Value;
                }
                if (albumurl.StartsWith("/"))
                {                    
                    albumurl = "http://sampleshop.mytx.example" + albumurl;

                }
                string __id = m2.Value ;
                string __url = albumurl;
                Set p = new Set();
                p.Name = __id;
                p.Id = "";
                // Numbering continues from the current PreviewSets count. For example, 20 products
                // on page one make page two start at 21.
                p.Index = PreviewSets.Count + 1;
                p.Category = "无";
                p.Url = __url;
                p.PreviewUrl = albumurl;
                p.PhotoCount = -1;
                p.HasRight = true;
                p.AuthMode = AuthMode.NoAuth;
                PreviewSets.Add(p);
            }
        }

        /// <summary>
        /// Fetches the product page with fixed browser-like request settings and passes the
        /// response headers to the cookie manager for Domain. It names the set from the product
        /// title, marks it as gathering, and then adds photos by kind.
        /// </summary>
        public override void detach_items(Obremex.Download.Core.Set set)
        {
            if (GatherManager.Instance.EnableRun == false)
                return;
            GatherManager.Instance.RunPause();
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/56.0.2924.87 Safari/537.36";
            webRequest.IsAllowAutoRedirect = true;
            webRequest.ProtocolVersion = System.Net.HttpVersion.Version11;
            webRequest.SecurityProtocol = CommonLib.Net.FW2SecurityProtocol.SystemDefault;
            System.GC.Collect(0);
            string contentHeader = "";
            webRequest.KeepAlive = false;
            string content = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet, 2, out contentHeader, false);
            GatherManager.cookieManager.Parse4Response(contentHeader, Domain);
            // The title is the text after the last "/b>" that follows "chanpinname" on the same
            // line, up to the next '<'. Without Singleline, the match cannot cross a line break.
            string title = RegexHelper.MatchOnceMultiLine(content, @"(?<=chanpinname.*/b>).*?(?=<)");
            set.Parent = this as Site;
            set.Status = SetStatus.Gathering;
            set.GenerateName(title);
            // Only a set whose Id is "MainPage" gets home-page photos, and they are added before
            // the other kinds.
            if (set.Id == "MainPage")
            {
                createMainPagePhoto(set, content);
            }
            // Each kind is turned off only by the exact value "0". Any other value leaves it on.
            string downloadMainPhoto = CommonLib.App.Global.config.getValue("mytx.Download.MainPhoto");
            string downloadSKU = CommonLib.App.Global.config.getValue("mytx.Download.SKU");
            string downloadDescription = CommonLib.App.Global.config.getValue("mytx.Download.Description");
            {
                if (downloadMainPhoto != "0")
                {

                    createMainPhoto(set, content);
                }
                if (downloadSKU != "0")
                {
                    createSkuPhoto(set, content);
                }
                if (downloadDescription != "0")
                {

                    // Waits for the album delay before collecting description images.
                    Delay(DelayType.ALBUM, -1);
                    createDescriptionPhoto4mytx(set, content);
                }
            }


            // Waits for the set delay after each product, whichever kinds were collected.
            Delay(DelayType.SET, -1);
        }



        /// <summary>
        /// 主页图片，包括首页图片、自定义图片
        /// </summary>
        public void createMainPagePhoto(Set album, string content)
        {
            // First adds every matching image URL on the page as a home-page photo, numbered from
            // 1.
            mytxSite site = album.Parent as mytxSite;
            if (!string.IsNullOrEmpty(content))
            {
                int index = 1;
                Match m = Regex.Match(content, @"http://img.*?.taobaocdn.com/imgextra/.*?.jpg");
                while (m.Success)
                {
                    string src = m.Value;
                    string id2 = index.ToString();
                    album.AddPhoto(Item.createPhoto(album, id2, index, src, "首页"));
                    m = m.NextMatch();
                    index++;
                }
                //自定义html
                Match m2 = Regex.Match(content, @"(?<=siteInstanceId=).*?(?=;)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // When a siteInstanceId value is present, each data-widgetid listed on the page is
                // requested as its own async module, and its images are added under a label
                // numbered per module.
                if (m2.Success)
                {
                    string siteInstanceId = m2.Value;
                    int moduleIndex = 1;
                    Match mwidgetId = Regex.Match(content, @"(?<=J_TAsyncModule""\s+data-widgetid="").*?(?="")", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    while (mwidgetId.Success)
                    {
                        string widgetId = mwidgetId.Value;
                        mwidgetId = mwidgetId.NextMatch();
                        // For template domain D, widget 7 and instance 9, this builds
                        // D/widgetAsync.htm?ids=7&path=%2Fshop%2Fview_shop.htm&callback=callbackGetMods7&site_instance_id=9.
                        string url = string.Format("{0}/widgetAsync.htm?ids={1}&path=%2Fshop%2Fview_shop.htm&callback=callbackGetMods{1}&site_instance_id={2}",
              site.CurrentTemplate.Domain, widgetId, siteInstanceId);
                        string content2 = album.Parent.webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);
                        // The index restarts at 1 for each module, so photo ids repeat across
                        // labels.
                        index = 1;
                        if (!string.IsNullOrEmpty(content2))
                        {
                            Match m3 = Regex.Match(content2, @"http://img.*?.taobaocdn.com/imgextra/.*?.jpg");
                            while (m3.Success)
                            {
                                string src = m3.Value;
                                string id2 = index.ToString();
                                album.AddPhoto(Item.createPhoto(album, id2, index, src, "自定义" + moduleIndex.ToString()));
                                m3 = m3.NextMatch();
                                index++;
                            }
                          
                            // moduleIndex moves on only after a non-empty response, so an empty
                            // module uses no label number. The progress message is still updated
                            // for every widget.
                            moduleIndex++;
                        }
                        album.Parent.LastMessage = string.Format("正在提取首页第{0}个自定义区的图片，已提取{1}张图片", moduleIndex, album.Photos.Count);
                    }
                }
            }
        }
        /// <summary>
        /// 缩略图、主图
        /// </summary>
        public void createMainPhoto(Set album, string content)
        {
            // Reads the anchors inside the zoom-desc block up to its first closing div.
            string nodeHtml = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""zoom-desc"").*?(?=</div>)");
            MatchCollection mc = RegexHelper.MatchMultiLine(nodeHtml, @"<a.*?>");
            int index = 1;
            if (mc.Count > 0)
            {
                string id = "0";
                Match m = mc[0];
                string ll = m.Value;
                string thumUrl = RegexHelper.MatchOnceMultiLine(ll, "(?<=smallImage:\\s+').*?(?=')");
                if (thumUrl.StartsWith("/"))
                {
                    thumUrl = "http://sampleshop.mytx.example" + thumUrl;

                }
                // Changes the size marker in the thumbnail URL. For example, ".../abc_410_x.jpg"
                // becomes ".../abc_220_x.jpg". The thumbnail gets id "0" and index 1.
                thumUrl = thumUrl.Replace("410_", "220_");
                album.AddPhoto(Item.createPhoto(album, id, index, thumUrl, "缩略图"));
            }
            // Each anchor's href becomes a main photo. index is still 1 here, so the first main
            // photo shares index 1 with the thumbnail. Anchors without an href are skipped and use
            // no number.
            foreach (Match m in mc)
            {
                string ll = m.Value;
                string url = RegexHelper.MatchOnceMultiLine(ll, "(?<=href=\").*?(?=\")");
                string id = index.ToString();
                if (string.IsNullOrEmpty(url))
                {
                    continue;
                }
                if (url.StartsWith("/"))
                {
                    url = "http://sampleshop.mytx.example" + url;

                }
                album.AddPhoto(Item.createPhoto(album, id, index, url, "主图"));
                index++;
            }
        }
        /// <summary>
        /// sku图
        /// </summary>
        public void createSkuPhoto(Set album, string content)
        {
            // Takes the SKU block up to its first </dd>. Each <li> inside it becomes a photo named
            // with a fixed prefix plus its title attribute.
            mytxSite site = album.Parent as mytxSite;
            string skustr = RegexHelper.MatchOnce(content, @"(?<=product-info-sku).*?(?=</dd>)",
                        RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (string.IsNullOrEmpty(skustr))
                return;
            MatchCollection mc = RegexHelper.Match(skustr, @"(?<=<li).*?(?=</li>)",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            int id = 1;
            foreach (Match m in mc)
            {
                string name = RegexHelper.MatchOnce(m.Value, "(?<=title=\").*?(?=\")",
                   RegexOptions.IgnoreCase | RegexOptions.Singleline);
                name = "宝贝SKU_" + name;
                string src = RegexHelper.MatchOnce(m.Value, @"(?<url>(?<=src="")(.*?).jpg(?=_))|(?<url>(http:|/|\.|\|(?is)(?<=href=(['""""])?)|(?is)(?<=src=(['""""])?))([\w|\d|\.|/|\?|\-|\|_|!]+)\.(jpg|png|gif)(?=_))",
                            RegexOptions.IgnoreCase | RegexOptions.Singleline);

                if (string.IsNullOrEmpty(src))
                {
                    continue;
                }
                string id2 = id.ToString();
                album.AddPhoto(Item.createPhoto(album, id2, id, src, name));
                id++;
            }


        }
        /// <summary>
        /// 产品详情图片
        /// </summary>
        public void createDescriptionPhoto4mytx(Set album, string content)
        {

            // The greedy .* reaches the last clearboth after product_detail, so the whole detail
            // region is kept.
            string detailCon = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""product_detail"").*(?=class=""clearboth"")");
            // Stops without adding anything when the set already has more than 10 photos and
            // Global.Token is empty. This check runs before the template is asked to match images.
            if (album.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token))
                return;

            System.Collections.Generic.List<string> photos = this.CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", detailCon, "mytx.desc");
            Hashtable ht = new Hashtable();
            int id = 1;
            foreach (string src in photos)
            {
                string src2 = src;
                if (string.IsNullOrEmpty(src2))
                {
                    continue;
                }
                if (src2.StartsWith("/"))
                {
                    src2 = "http://sampleshop.mytx.example" + src2;

                }
                if (ht.Contains(src2))
                {
                    continue;
                }
                ht.Add(src2, "");
                string id2 = id.ToString();
                album.AddPhoto(Item.createPhoto(album, id2, id, src2, "描述"));
                id++;
            }

        }




    }
}
