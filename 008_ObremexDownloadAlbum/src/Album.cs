/*
 * Turns a shop, category or item address into sets of photos to download, using regular
 * expressions over the raw page text. A template holds display and lookup settings and creates its
 * site object through CreateSiteInstance. JiYouJiaSite's init sorts the address into a Type string
 * and a start URL. Its detach_tasks then logs in and either queues one item set, or walks listing
 * pages recursively through _detach_items, adding one preview set per product. WishSite queues one
 * item set, and its detach_items pulls main, SKU and description photo URLs out of JSON text
 * embedded in the product page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Obremex.Download.Core;
using Obremex.Download.Album.Taobao;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.App;
using Obremex.Download.Engine;
using Obremex.CommonLib.Data;
using System.Web;
using System.Linq;
using Obremex.CommonLib.Net;
using Microsoft.Win32;

namespace Obremex.Download.Album
{

    /// <summary>
    /// Template that builds JiYouJiaSite objects and reuses the Taobao settings form; its
    /// constructor overwrites the base constructor's name, number, domain and remark values.
    /// </summary>
    public class JiYouJiaTemplate : TaobaoTemplate
    {
        public JiYouJiaTemplate() : base()
        {
            Type = TemplateType.Album;
            Name = "极有家"; // Template displayed name, Don't name it according to function context.
            Number = "Alibaba.JiYouJia"; // Only one word allowable [a-zA-Z0-9_]. Be use to find template.
            // Set to the Number of TaobaoTemplate rather than to this template's own Number.
            ScriptNumber = "Alibaba.Taobao";
            Domain = "jiyoujia.com"; // Be use to locate the CPU you use and the speed of network.
            // init on the site overwrites this for each address: utf-8 when the URL contains
            // world.taobao.com, gbk otherwise.
            CharSet = "gbk"; // Defalut charset that used to encoding the web content.
            Remark = "极有家(首页/整店/分类/单品)"; // Usage of this template.
            UserInputText = "宝贝地址：";
            HelpUrl = "http://www.helpdesk.example/11.htm";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            TemplateClassName = "TaobaoTemplate";
            SiteClassName = "TaobaoSite";
        }
        /// <summary>
        /// Each call returns a new site linked back to this template object, so a charset change
        /// made in one site's init is seen by every site from this template.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            JiYouJiaSite site = new JiYouJiaSite();
            site.CurrentTemplate = this;
            return site;
        }

        /// <summary>
        /// Opens the shared settings form modally and returns whatever DialogResult it closes with.
        /// </summary>
        public override System.Windows.Forms.DialogResult CallSetting()
        {
            TaobaoSettingForm form = new TaobaoSettingForm();
            return form.ShowDialog();
        }
    }
    /// <summary>
    /// Site that accepts Taobao, Tmall and jiyoujia addresses; init fills the fields below and
    /// Type, and detach_tasks and _detach_items read them afterwards.
    /// </summary>
    public class JiYouJiaSite : TaobaoSite
    {
        public string Domain = "";
        /// <summary>
        /// Everything in Host after its first dot, e.g. host abc.taobao.com gives taobao.com; it is
        /// passed to DoLogin as the login cookie domain.
        /// </summary>
        public string Surffix = "";
        public string UrlPrefix = "";
        public string ShopPrefix = "";
        /// <summary>
        /// Prepended to Host whenever a URL is built here, as for the shop search page, the
        /// main-page set and relative search links.
        /// </summary>
        public string Protocol = "https://";
        /// <summary>
        /// Holds the digits of the id= query parameter; only detach_tasks sets it, and only for
        /// item types.
        /// </summary>
        public string ItemId = "";
        public JiYouJiaSite()
        {
        }
        public override string check_input(string url)
        {
            if (!(!url.Contains("taobao.com") && !url.Contains("tmall.hk") && !url.Contains("tmall.com") && !url.Contains("taiwan.tmall.com")) || url.Contains("jiyoujia.com"))
            {
                return "ok";
            }
            else
            {
                return "error";
            }
        }
        /// <summary>
        /// Picks Type from the host and path, sets StartUrl and, for shops and categories,
        /// StartIsSet and a tip. Returns false for any host that contains none of .taobao.com,
        /// .tmall. or .jiyoujia., which includes a bare taobao.com host with no subdomain.
        /// </summary>
        public override bool init(string url)
        {
            cookie_domains.Add("taobao.com");
            cookie_domains.Add("tmall.hk");
            cookie_domains.Add("tmall.com");
            cookie_domains.Add("taiwan.tmall.com");
            cookie_domains.Add("jiyoujia.com");

            // This changes the charset on the template object, not on this site alone, so other
            // addresses set it back to gbk.
            if (url.Contains("world.taobao.com"))
            {
                CurrentTemplate.CharSet = "utf-8";
            }
            else
            {
                CurrentTemplate.CharSet = "gbk";
            }
            StartUrl = url;
            Domain = Obremex.CommonLib.Net.Uri.getDomain(url);
            Host = Obremex.CommonLib.Net.Uri.getHost(url);
            Surffix = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(Host, @"(?<=\.)(.*)");
            webRequest.IsAllowAutoRedirect = true;
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Trident/7.0; BOIE9;ZHCN; rv:11.0) like Gecko";
            // The host tests run in order, and within each host the path tests run in order: item,
            // then (for tmall and jiyoujia) chaoshi.detail, then category-, with shop as the
            // fallback.
            if (Host.Contains(".taobao.com"))
            {
                if (url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    Type = "taobao_item";
                    // Only the taobao item branch copies the full address here.
                    UrlPrefix = url;
                }
                else if (url.Contains("category-"))
                {
                    Type = "taobao_category";
                    StartIsSet = true;
                    SetTip("淘宝整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                else
                {
                    Type = "taobao_shop";
                    StartIsSet = true;
                    if (!StartUrl.Contains("search.htm"))
                    {
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Host);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Host, @"(.*?).taobao.");
                    SetTip("淘宝整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            else if (Host.Contains(".tmall."))
            {
                if (url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    Type = "tmall_item";
                    UrlPrefix = "UrlPrefix";
                }
                else if (url.Contains("chaoshi.detail"))
                {
                    Type = "chaoshi_item";
                }
                else if (url.Contains("category-"))
                {
                    Type = "tmall_category";
                    StartIsSet = true;
                    SetTip("天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                else
                {
                    Type = "tmall_shop";
                    if (!StartUrl.Contains("search.htm"))
                    {
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Host);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Host, @"(.*?).tmall.");
                    StartIsSet = true;
                    SetTip("天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            else if (Host.Contains(".jiyoujia."))
            {
                if (url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    // Item addresses on jiyoujia hosts get the tmall_item Type, so they share the
                    // tmall handling in detach_tasks and _get_shop_name.
                    Type = "tmall_item";
                    UrlPrefix = "UrlPrefix";
                }
                else if (url.Contains("chaoshi.detail"))
                {
                    Type = "chaoshi_item";
                }
                else if (url.Contains("category-"))
                {
                    Type = "jiyoujia_category";
                    StartIsSet = true;
                    SetTip("天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                else
                {
                    Type = "jiyoujia_shop";
                    if (!StartUrl.Contains("search.htm"))
                    {
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Host);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Host, @"(.*?).jiyoujia.");
                    StartIsSet = true;
                    SetTip("整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// For shop and category types it logs in, fetches the start page and hands it to
        /// _detach_items, which fills PreviewSets. For item types it logs in and adds a single set
        /// to SelectedSets. Any other Type returns false, as does a failed login.
        /// </summary>
        public override bool detach_tasks()
        {
            switch (Type)
            {
                case "taobao_shop":
                case "tmall_shop":
                case "taobao_category":
                case "tmall_category":
                case "jiyoujia_shop":
                case "jiyoujia_category":
                    // The login is checked against the cookie named _tb_token_ under the Surffix
                    // domain; if it fails, no sets are added.
                    if (!DoLogin(Surffix, "_tb_token_", "整店、分类有时需要登录淘宝账号，登录后点“确认已获得权限”按钮来获得全部宝贝", true))
                    {
                        return false;
                    }
                    Obremex.Download.Album.Common.CheckLowVersion();
                    string content = "";
                    // Shop types get a main-page set first with Index 1, so listing items parsed
                    // later are numbered from 2 because their Index is PreviewSets.Count + 1.
                    if (Type.EndsWith("_shop"))
                    {
                        Set set = new Set();
                        set.Name = "首页";
                        set.Id = "MainPage";
                        set.Index = 1;
                        set.Category = "无";
                        set.Url = string.Format("{0}{1}", Protocol, Host);
                        set.PreviewUrl = "";
                        set.PhotoCount = -1;
                        set.HasRight = true;
                        set.AuthMode = AuthMode.Free;
                        set.GenerateLocalAlbumFolderPhotoCount(this);
                        PreviewSets.Add(set);
                    }
                    else
                    {
                        // Category types replace StartUrl with UserArgs before the fetch.
                        StartUrl = UserArgs;
                    }


                    // When the config value is "1", no page is fetched and content stays empty, so
                    // the name lookup and listing parse below both run on an empty string.
                    string OnlyMainPage = Global.config.getValue("Alibaba.Taobao.OnlyMainPage");
                    if (OnlyMainPage != "1")
                    {
                        content = webRequest.getStringData(StartUrl, cc, CurrentTemplate.CharSet, 2);
                    }

                    _get_shop_name(content);

                    // Starts the page walk at page 1; _detach_items only follows a next link whose
                    // page number equals this count plus one.
                    _detach_items(StartUrl, content, 1);
                    return true;
                case "taobao_item":
                case "tmall_item":
                case "chaoshi_item":
                case "jiyoujia_item":

                    // Item pages are fetched with automatic redirects off, unlike init, which
                    // turns them on.
                    webRequest.IsAllowAutoRedirect = false;

                    if (!DoLogin(Surffix, "_tb_token_", "正常情况无需要登录淘宝账号，直接点“确认已获得权限”按钮后开始下载", true))
                    {
                        return false;
                    }
                    Set set2 = new Set();
                    // Takes the digits after ?id= or &id=, e.g. ...item.htm?spm=x&id=12345 gives
                    // 12345; with no id parameter the set Id is whatever MatchOnceMultiLine
                    // returns for no match.
                    ItemId = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(StartUrl, @"(?<=(&|\?)id=)\d+");
                    set2.Id = ItemId;
                    set2.Url = StartUrl;
                    Log.OutputInfo("起始地址：" + StartUrl);
                    // Item sets go straight to SelectedSets, with no page fetch or preview step
                    // here; shop and category items go to PreviewSets instead.
                    SelectedSets.Add(set2);
                    // Writes the taobao.com cookie string to the info log.
                    Log.OutputInfo(this.getCookieString("taobao.com", false));
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets Name from the shop name found in the page, using a different markup pattern per
        /// Type, then passes it through Site.CheckName. The shop and category types that reach here
        /// fall into the last branch, where jiyoujia types get the same prefix as taobao ones
        /// because only Type containing "tmall_" changes it.
        /// </summary>
        private void _get_shop_name(string content)
        {
            if (Type == "taobao_item")
            {
                // Tries text between the shop-name tag and the next <i, then a second label
                // pattern, and only if Name is still empty falls back to the tb-shop-name block
                // with HTML stripped.
                var mShopName = Regex.Match(content, @"(?<=class=""shop-name"">).*?(?=</span>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (mShopName.Success)
                {
                    var m = Regex.Match(mShopName.Value, @"(?<=>).*?(?=<i)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (m.Success)
                    {
                        Name = "淘宝宝贝_" + m.Value;
                    }
                    else
                    {
                        m = Regex.Match(mShopName.Value, @"(?<=(淘字号认证"">)).*?(?=<span)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        if (m.Success)
                        {
                            Name = "淘宝宝贝_" + m.Value;
                        }
                    }
                }
                if (string.IsNullOrEmpty(Name))
                {
                    var tmp = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""tb-shop-name"">).*?(?=</div>)");
                    if (!string.IsNullOrEmpty(tmp))
                    {
                        var shopName = RegexHelper.MatchOnceSingleLine(tmp, @"(?<="">).*?(?=</a>)");
                        shopName = HtmlHelper.removeHtmlCode(shopName);
                        Name = "淘宝宝贝_" + shopName;
                    }
                }
            }
            else if (Type == "tmall_item")
            {
                // Prefers the text inside <strong>, otherwise the first text between > and < in
                // the matched anchor.
                var mShopName = Regex.Match(content, @"(?<=""slogo-shopname"").*?</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (mShopName.Success)
                {
                    var shopName = RegexHelper.MatchOnceSingleLine(mShopName.Value, @"(?<=<strong>).*?(?=</strong>)");
                    if (string.IsNullOrEmpty(shopName))
                    {
                        shopName = RegexHelper.MatchOnceMultiLine(mShopName.Value, @"(?<=>).*?(?=<)");
                    }
                    Name = "天猫宝贝_" + shopName;
                }
            }
            else if (Type == "chaoshi_item")
            {
                Name = "天猫超市";
            }
            else
            {
                // E.g. <a class="shop-name" href="..."><span>Foo</span></a> gives m2 = Foo, and
                // Name becomes the prefix followed by Foo.
                var m = Regex.Match(content, @"(?<=a\s+class=""shop-name"").*?(?=</a>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (m.Success)
                {
                    var m2 = Regex.Match(m.Value, @"(?<=<span>).*?(?=</span>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (m2.Success)
                    {
                        if (Type.Contains("tmall_"))
                        {
                            Name = "天猫宝贝_" + m2.Value;
                        }
                        else
                        {
                            Name = "淘宝宝贝_" + m2.Value;
                        }
                    }
                }
            }
            // Runs on every path, including when no pattern matched and Name was left as it was.
            Name = Site.CheckName(Name);
        }
        /// <summary>
        /// Parses one listing page into preview sets, then calls itself for the next page, so the
        /// recursion depth equals the number of pages read. url is the address content came from;
        /// it is used as the Referer and as the login return address. curpage is that page's
        /// number.
        /// </summary>
        private void _detach_items(string url, string content, int curpage)
        {
            // Names the shop from the first page that yields a name; later pages skip this once
            // Name is set.
            if (string.IsNullOrEmpty(Name))
            {
                _get_shop_name(content);
            }
            // Stopping the gatherer ends the walk before the next page is parsed, and the pause
            // and delay run before each page.
            if (!GatherManager.Instance.EnableRun) return;
            GatherManager.Instance.RunPause();
            Delay(DelayType.BeforeDetachSets);
            {
                //处理搜索结果页，淘宝整店或分类结果和搜索结果页面地址一致，需转换页面
                var searchUrl = RegexHelper.MatchOnceMultiLine(content, GetCacheValue("Category.SearchUrl"));
                // The search-URL pattern is read from the cache. When it matches, the listing is
                // reloaded from that URL as an XMLHttpRequest-style request, and the new response
                // replaces content for the rest of this call.
                if (!string.IsNullOrEmpty(searchUrl))
                {
                    if (searchUrl.StartsWith("/"))
                    {
                        searchUrl = Protocol + Host + searchUrl;
                    }
                    // Links taken from HTML carry &amp; in place of &. It is decoded before the
                    // request.
                    searchUrl = searchUrl.Replace("&amp;", "&");
                    // These headers are set on the shared webRequest object before the search
                    // fetch.
                    webRequest.Refer = url;
                    webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
                    webRequest.SetHeaderValue("Accept-Language", "zh-CN,zh;q=0.8");
                    content = webRequest.getStringData(searchUrl, cc, CurrentTemplate.CharSet, 2);
                    // The response carries escaped quotes; turning \" into " lets the later
                    // patterns, written for plain HTML attributes, match it.
                    content = content.Replace("\\\"", @"""");
                    // A response with a quoted "sm" key is taken as a login or check prompt. The
                    // redirect URL is read from its url field, the cookies are cleared, the user
                    // logs in through that URL and the search page is fetched once more.
                    if (content.Contains(@"""sm"""))
                    {
                        string redirectUrl = RegexHelper.MatchOnceMultiLine(content, @"(?<=url"":"").*?(?="")");
                        GatherManager.cookieManager.Clear();
                        if (!DoLogin(Surffix, "_tb_token_", "请登录淘宝账号或输入验证码，然后点“确认已获得权限”按钮后开始下载", true, "", redirectUrl))
                        {
                            return;
                        }
                        content = webRequest.getStringData(searchUrl, cc, CurrentTemplate.CharSet, 2);
                        content = content.Replace("\\\"", @"""");
                    }
                }
            }


            // Category label from the breadcrumb; every set made from this page gets it, and it is
            // empty if the crumb is absent.
            var category = RegexHelper.MatchOnceMultiLine(content, @"(?<=J_TCrumbDropHd"">)(.*?)(?=<)");
            // The item list is the text between J_TItems and the next pagination marker; two
            // looser start markers are tried in turn when that fails.
            var items = RegexHelper.MatchOnceSingleLine(content, @"J_TItems(.*?)pagination");
            if (string.IsNullOrEmpty(items))
            {
                items = RegexHelper.MatchOnceSingleLine(content, @"pagination-mini(.*?)pagination");
                if (string.IsNullOrEmpty(items))
                {
                    items = RegexHelper.MatchOnceSingleLine(content, @"""pagination""(.*?)pagination");
                }
            }
            //内容是J_TItems....pagination或pagination-mini....pagination，是所有宝贝的列表
            if (string.IsNullOrEmpty(items))
            {
                Log.OutputInfo("解析类别页面items内容失败：" + content);
            }
            else
            {
                //宝贝列表中的每一个宝贝
                var matchs = RegexHelper.MatchSingleLine(items, @"(<dl class=""item(.*?)</dl>)|(<div class=""desc(.*?)</div>)");
                // Each product is a <dl class="item ...> or <div class="desc ...> block; with no
                // blocks found, the raw list is logged and no next page is followed.
                if (matchs.Count == 0)
                {
                    Log.OutputInfo("解析类别页面item内容失败：" + items);
                }
                else
                {
                    foreach (Match m in matchs)
                    {
                        var item = m.Value;
                        //淘宝都有data-id属性，搜索结果都是如此，如不成功，再匹配天猫
                        var selId = RegexHelper.MatchOnceMultiLine(item, @"(?<=data-id="")(.*?)(?="")");
                        if (string.IsNullOrEmpty(selId)) //天猫商城型，右侧有推广，无data-id属性
                        {
                            // Fallback id from an item.htm?id= link; blocks with neither id source
                            // are skipped.
                            selId = RegexHelper.MatchOnceMultiLine(item, @"(?<=item.htm\?id=)\d+");
                            if (string.IsNullOrEmpty(selId))
                            {
                                continue;
                            }
                        }
                        // Name comes from the first alt attribute, else from the text of the first
                        // anchor with tags removed; a block with no usable name is skipped.
                        var name = RegexHelper.MatchOnceMultiLine(item, @"(?<=alt=""{1})(.*?)(?=""{1})");
                        if (string.IsNullOrEmpty(name))
                        {
                            name = RegexHelper.MatchOnceMultiLine(item, @"(<a).*?(</a>)");
                            name = HtmlHelper.removeHtmlCode(name);
                            name = name.Trim();
                            if (string.IsNullOrEmpty(name))
                            {
                                continue;
                            }
                        }

                        // The first href in the block is the product page; protocol-relative links
                        // such as //item.x/1 get https: in front.
                        var pageUrl = RegexHelper.MatchOnceMultiLine(item, @"(?<=href="").*?(?="")");
                        if (string.IsNullOrEmpty(pageUrl))
                        {
                            continue;
                        }
                        if (pageUrl.StartsWith("//"))
                        {
                            pageUrl = "https:" + pageUrl;
                        }

                        // Preview image from the lazy-load attribute; it may be empty, and the set
                        // is still added.
                        var previewUrl = RegexHelper.MatchOnceMultiLine(item, @"(?<=data-ks-lazyload="")(.*?)(?="")");

                        string setName = name,
                            setId = selId,
                            setUrl = pageUrl;
                        {
                            Set set = new Set();
                            set.Name = HtmlHelper.removeHtmlCode(setName);
                            set.Id = setId.ToString();
                            // Numbering continues across pages and after the main-page set, e.g.
                            // 20 items on page one after the main page leave the next page
                            // starting at 22. The same product appearing twice is added twice.
                            set.Index = PreviewSets.Count + 1;
                            set.Category = category;
                            set.Url = setUrl;
                            set.PreviewUrl = previewUrl;
                            set.PhotoCount = -1;
                            set.HasRight = true;
                            set.AuthMode = AuthMode.Free;
                            set.GenerateLocalAlbumFolderPhotoCount(this);
                            PreviewSets.Add(set);
                        }
                    }
                    //获取下一页链接
                    var nextUrl = RegexHelper.MatchOnceMultiLine(content, GetCacheValue("Category.GetNextUrl"));
                    // The next-page link pattern also comes from the cache; without a match, the
                    // walk ends at this page.
                    if (!string.IsNullOrEmpty(nextUrl))
                    {
                        var nextUrl2 = nextUrl;
                        if (nextUrl2.ToLower().StartsWith("//"))
                        {
                            nextUrl2 = "https:" + nextUrl2;
                        }
                        // The page number is read from pageNo= or pageNum=. int.Parse throws for
                        // digits beyond the int range.
                        var newCurPage3 = RegexHelper.MatchOnceMultiLine(nextUrl2, @"(?<=((pageNo)|(pageNum))=)\d+");
                        if (!string.IsNullOrEmpty(newCurPage3))
                        {
                            int newCurPage3Int = int.Parse(newCurPage3);
                            // Only the page right after this one is followed, e.g. on page 3 a
                            // link to page 4 is fetched, but links to page 1 or page 6 end the
                            // walk, so a link back to an earlier page cannot loop.
                            if (newCurPage3Int == curpage + 1)
                            {
                                Delay(DelayType.BeforeDetachSetPage);
                                string retContent = webRequest.getStringData(nextUrl2, cc, CurrentTemplate.CharSet, 2);
                                if (!string.IsNullOrEmpty(retContent))
                                {
                                    // The login prompt shows when the page just fetched holds the
                                    // "sm" marker, and the page is then fetched again.
                                    if (retContent.Contains(@"""sm"""))
                                    {
                                        // The login here returns to url, the page just parsed, not
                                        // to the next page; after login the next page is fetched
                                        // again.
                                        if (!DoLogin(Surffix, "_tb_token_", "正常情况无需要登录淘宝账号，直接点“确认已获得权限”按钮后开始下载", true, "", url))
                                        {
                                            return;
                                        }
                                        retContent = webRequest.getStringData(nextUrl2, cc, CurrentTemplate.CharSet, 2);
                                    }
                                    // An empty response ends the walk without logging anything.
                                    _detach_items(nextUrl2, retContent, newCurPage3Int);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Site for single product pages on yangkeduo.com: detach_tasks queues the start address as one
    /// set, and detach_items fetches that page and adds its photos.
    /// </summary>
    public class WishSite : csharpSite
    {
        public WishSite()
        {
        }
        /// <summary>
        /// Returns a fresh, unconfigured instance; it does not copy this object's template or
        /// state.
        /// </summary>
        public WishSite createInstance()
        {
            return new WishSite();
        }

        /// <summary>
        /// Requires a login checked against the api_uid cookie on yangkeduo.com; on success, one
        /// set with an empty name and the start URL goes to SelectedSets.
        /// </summary>
        public override bool detach_tasks()
        {
            string url = StartUrl;
            if (!DoLogin("yangkeduo.com", "api_uid", "需要登录拼多多账号才能下载，登录成功后点“确认已获得权限”按钮来获得访问权限"))
            {
                return false;
            }
            else
            {
                Type = "item";
                Set set = new Set();
                set.Name = "";
                set.Url = url;
                SelectedSets.Add(set);
                return true;
            }
        }

        /// <summary>
        /// Fetches the product page and reads goodsID and goodsName from its embedded JSON. An
        /// empty page or missing name returns early with no photos, although set.Id may already be
        /// assigned. Otherwise the set is marked Downloading and named before any photos are added.
        /// </summary>
        public override void detach_items(Set set)
        {
            webRequest.IsAllowAutoRedirect = true;
            // The request forces TLS 1.2 and HTTP/1.1 with redirects followed.
            webRequest.IsUseFramework45Tls12 = true;
            webRequest.SecurityProtocol = FW2SecurityProtocol.Tls12;
            webRequest.ProtocolVersion = System.Net.HttpVersion.Version11;
            string content = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet, 1, false);

            Obremex.CommonLib.App.Global.logs.AddDebug(content, true);
            if (string.IsNullOrEmpty(content))
                return;

            var goodsId = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(content, @"(?<=""goodsID"":)\d+");
            set.Id = goodsId;

            var name = RegexHelper.MatchOnceMultiLine(content, @"(?<=""goodsName"":"").*?(?="")");
            if (string.IsNullOrEmpty(name))
                return;
            set.Parent = this;
            set.Status = SetStatus.Downloading;
            set.GenerateName(name);
            var isDownMainPhoto = Obremex.CommonLib.App.Global.config.getValue("PinDuoDuo.Download.MainPhoto");
            var isDownSKU = Obremex.CommonLib.App.Global.config.getValue("PinDuoDuo.Download.SKU");
            var isDownDescription = Obremex.CommonLib.App.Global.config.getValue("PinDuoDuo.Download.Description");

            // 强制全下载
            isDownMainPhoto = "1";
            isDownSKU = "1";
            isDownDescription = "1";

            // The three steps append to the same set in a fixed order: main photos, SKU photos,
            // then description photos.
            if (isDownMainPhoto != "0")
            {
                detach_main_photo(set, content);
            }

            if (isDownSKU != "0")
            {
                detach_sku_photo(set, content);
            }
            if (isDownDescription != "0")
            {
                detach_desc_photo(set, content);
            }

        }
        /// <summary>
        /// Reads every url value inside the topGallery array and adds one photo per value, titled
        /// as a main photo, with ids 1, 2, 3 in page order.
        /// </summary>
        public void detach_main_photo(Set set, string content)
        {
            var photosString = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(content, @"(?<=""topGallery"":)\[.*?\]");
            List<string> jsons = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(photosString, @"(?<=url"":"").*?(?="")");
            int index = 1;
            foreach (string pic in jsons)
            {
                string picUrl = pic.Replace("\\u002F", "/");
                if (picUrl == @",")
                {
                    continue;
                }
                string picTitle = "主图";
                string ext = Obremex.CommonLib.IO.Path.getExtName(picUrl);
                // When the extension text still holds query characters, as may happen with
                // a.png?w=100, it is replaced by .jpg.
                if (ext.Contains("&")||ext.Contains("?"))
                {
                    ext = ".jpg";
                }

                // Each photo group numbers from 1, so ids repeat across the main, SKU and
                // description groups of one set; only the titles differ.
                string picId = index.ToString();
                set.AddPhoto(Item.createPhoto(set, picId, index, picUrl, picTitle, ext));
                index++;
                
            }
        }
        /// <summary>
        /// Adds one photo per SKU block that has a thumbnail URL, found between {"skuID and
        /// groupPrice inside the skus array.
        /// </summary>
        public void detach_sku_photo(Set set, string content)
        {
            // The SKU text runs from the opening bracket of skus up to isSkuOnSale; if that marker
            // is missing, no SKUs are found.
            var skuString = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(content, @"(?<=""skus"":\[).*?(?=isSkuOnSale)");
            List<string> jsons = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(skuString, @"{""skuID.*?groupPrice");
            int index = 1;
            var preKey = "";
            foreach (string sku in jsons)
            {
                Obremex.CommonLib.App.Global.logs.AddDebug(sku, true);
                string skuItem = sku;
                if (sku == @",")
                {
                    continue;
                }
                // The key is the spec_value paired with the colour-category spec_key, and is empty
                // when a SKU has no such spec.
                string skuKey = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(skuItem, @"(?<=""spec_key"":""颜色分类"",""spec_value"":"").*?(?="")");
                // Only back-to-back SKUs with the same non-empty key are skipped, e.g. keys Red,
                // Red, Blue, Red keep three photos; SKUs with an empty key are never skipped.
                if(!string.IsNullOrEmpty(skuKey) && skuKey == preKey)
                {
                    continue;
                }
                preKey = skuKey;
                // index rises only when a photo is added, so titles run SKU1_Red, SKU2_Blue with
                // no gaps.
                string picTitle = string.Format("SKU{0}_{1}",index, skuKey);

                string picUrl = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(skuItem, @"(?<=thumbUrl"":"").*?(?="")");
                picUrl = picUrl.Replace("\\u002F", "/");

                string ext = Obremex.CommonLib.IO.Path.getExtName(picUrl);
                if (ext.Contains("&") || ext.Contains("?"))
                {
                    ext = ".jpg";
                }
                string picId = index.ToString();
                set.AddPhoto(Item.createPhoto(set, picId, index, picUrl, picTitle, ext));
                index++;
            }
        }
        /// <summary>
        /// Collects every detailGallery array on the page and adds each url inside as a description
        /// photo. index keeps counting across arrays, so ids stay unique within this group.
        /// </summary>
        public void detach_desc_photo(Set set, string content)
        {
            // Each match stops at the first ] after the array opens.
            List<string> descStrings = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(content, @"(?<=""detailGallery"":\[).*?(?=])");
            int index = 1;
            foreach(var descString in descStrings)
            {
                List<string> picUrls = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(descString, @"(?<=""url"":"").*?(?="")");
                foreach (string picUrl1 in picUrls)
                {
                    string picTitle = "描述图";
                    string picUrl = picUrl1;
                    picUrl = picUrl.Replace("\\u002F", "/");

                    string ext = Obremex.CommonLib.IO.Path.getExtName(picUrl);
                    if (ext.Contains("&") || ext.Contains("?"))
                    {
                        ext = ".jpg";
                    }
                    string picId = index.ToString();
                    set.AddPhoto(Item.createPhoto(set, picId, index, picUrl, picTitle, ext));
                    index++;
                }
            }        
        }

        /// <summary>
        /// Same extraction as detach_desc_photo, but reading the videoGallery arrays; entries get
        /// the same description title and a .jpg fallback extension.
        /// </summary>
        public void detach_video(Set set, string content)
        {
            List<string> descStrings = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(content, @"(?<=""videoGallery"":)\[.*?]");
            int index = 1;
            foreach (var descString in descStrings)
            {
                List<string> picUrls = Obremex.CommonLib.Util.RegexHelper.MatchStringSingleLine(descString, @"(?<=""url"":"").*?(?="")");
                foreach (string picUrl1 in picUrls)
                {
                    string picTitle = "描述图";
                    string picUrl = picUrl1;
                    picUrl = picUrl.Replace("\\u002F", "/");

                    string ext = Obremex.CommonLib.IO.Path.getExtName(picUrl);
                    if (ext.Contains("&") || ext.Contains("?"))
                    {
                        ext = ".jpg";
                    }
                    string picId = index.ToString();
                    set.AddPhoto(Item.createPhoto(set, picId, index, picUrl, picTitle, ext));
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Base template for Taobao and Tmall addresses; it creates plain TaobaoSite objects and shares
    /// its settings form with JiYouJiaTemplate.
    /// </summary>
    public class TaobaoTemplate : Template
    {
        public TaobaoTemplate()
            : base()
        {
            Type = TemplateType.Album;
            Name = "淘宝、天猫-即将废弃"; // Template displayed name, Don't name it according to function context.
            // JiYouJiaTemplate's ScriptNumber points at this value.
            Number = "Alibaba.Taobao"; // Only one word allowable [a-zA-Z0-9_]. Be use to find template.
            Domain = "taobao.com"; // Be use to locate the CPU you use and the speed of network.
            CharSet = "gbk"; // Defalut charset that used to encoding the web content.
            Remark = "淘宝、天猫(首页/整店/分类/单品)"; // Usage of this template.
            UserInputText = "宝贝地址：";
            HelpUrl = "http://www.helpdesk.example/11.htm";
            SettingShowName = "设置";
            EnabelMultiTask = true;
            TemplateClassName = "TaobaoTemplate";
            SiteClassName = "TaobaoSite";
        }
        /// <summary>
        /// Each call returns a new TaobaoSite linked to this template.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            TaobaoSite site = new TaobaoSite();
            site.CurrentTemplate = this;
            return site;
        }

        public override System.Windows.Forms.DialogResult CallSetting()
        {
            TaobaoSettingForm form = new TaobaoSettingForm();
            return form.ShowDialog();
        }
    }
}
