/*
 * Downloads product albums from Taobao, Tmall and Jiyoujia pages. check_input accepts a URL by
 * substring. init sorts it into a Type such as taobao_item or tmall_shop and fixes the start URL,
 * and detach_tasks acts on that Type. Single items become one selected set right after login.
 * Shops and categories are crawled page by page: _get_shop_name names the album, and _detach_items
 * turns each listed product into a preview set and follows the next-page link recursively. init
 * must run before detach_tasks, since Type, Domain, Surffix and StartUrl all come from it.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net.WebEngine;
using Obremex.CommonLib.Util;
using Obremex.Download.Album;
using Obremex.Download.Album.Taobao;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using System;
using System.Text.RegularExpressions;

namespace Obremex.Download
{
    public class JiYouJiaSite : TaobaoSite
    {
        /// <summary>
        /// Host part of the start URL, set by init; used to build the shop search URL, the
        /// home-page set URL and absolute search URLs.
        /// </summary>
        public string Domain = "";
        /// <summary>
        /// Domain with its first label removed, passed to every DoLogin call; for a domain such as
        /// shop1.taobao.com it is taobao.com.
        /// </summary>
        public string Surffix = "";
        public string UrlPrefix = "";
        public string ShopPrefix = "";
        /// <summary>
        /// Prefix for URLs built from Domain; protocol-relative links found in pages get "https:"
        /// added separately.
        /// </summary>
        public string Protocol = "https://";
        /// <summary>
        /// Numeric id read from the start URL when an item page is selected.
        /// </summary>
        public string ItemId = "";

        public JiYouJiaSite()
        { 
        }

        /// <summary>
        /// Accepts a URL when any listed site name appears anywhere in it, including its path or
        /// query; taiwan.tmall.com is already covered by the tmall.com test.
        /// </summary>
        public override string check_input(string url)
        {
            if (url.Contains("taobao.com") || url.Contains("tmall.hk") || url.Contains("tmall.com") || url.Contains("taiwan.tmall.com") || url.Contains("jiyoujia.com"))
            {
                return "ok";
            }
            else
            {
                return "error";
            }
        }

        public override bool init(string url)
        {
            // Every supported domain is registered, not only the one in the given URL.
            cookie_domains.Add("taobao.com");
            cookie_domains.Add("tmall.hk");
            cookie_domains.Add("tmall.com");
            cookie_domains.Add("taiwan.tmall.com");
            cookie_domains.Add("jiyoujia.com");
            // CurrentTemplate is the template object that created this site, so switching
            // world.taobao.com pages to UTF-8 changes the CharSet of that shared object, not of
            // this site alone.
            if (url.Contains("world.taobao.com"))
            { 
                CurrentTemplate.CharSet = "utf-8";
            }
            StartUrl = url;
            Domain = Obremex.CommonLib.Net.Uri.getDomain(url);
            // Everything after the first dot of Domain, e.g. shop1.taobao.com gives taobao.com.
            Surffix = RegexHelper.MatchOnceMultiLine(Domain, @"(?<=\.)(.*)");
            // Redirects are followed while listing shops; detach_tasks turns them off for item
            // pages.
            webRequest.IsAllowAutoRedirect = true;
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Trident/7.0; BOIE9;ZHCN; rv:11.0) like Gecko";
            // Checks Domain first, then the URL path. Any other domain returns false even if
            // check_input accepted it; for example, a bare jiyoujia.com host fails the
            // ".jiyoujia." test because no label precedes it.
            if (Domain.Contains(".taobao.com"))
            {
                // The item test comes before the category test, so an item URL that also contains
                // "category-" stays an item.
                if (url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    Type = "taobao_item";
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
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Domain);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Domain, @"(.*?).taobao.");
                    SetTip("淘宝整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            else if (Domain.Contains(".tmall."))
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
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Domain);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Domain, @"(.*?).tmall.");
                    StartIsSet = true;
                    SetTip("天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            else if (Domain.Contains(".jiyoujia."))
            {
                // Jiyoujia item and chaoshi URLs reuse the Tmall item types; only shop and
                // category URLs get jiyoujia_ types.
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
                    Type = "jiyoujia_category";
                    StartIsSet = true;
                    SetTip("天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                else
                {
                    Type = "jiyoujia_shop";
                    if (!StartUrl.Contains("search.htm"))
                    {
                        StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Domain);
                    }
                    ShopPrefix = RegexHelper.MatchOnceMultiLine(Domain, @"(.*?).jiyoujia.");
                    StartIsSet = true;
                    SetTip("整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Item types log in, put one Set into SelectedSets and return at once. Shop and category
        /// types log in and then break out to the crawl below the switch. Any other Type returns
        /// false, and a false from DoLogin returns false on both paths.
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
                    {
                        if (!DoLogin(Surffix, "_tb_token_", "整店、分类有时需要登录淘宝账号，登录后点“确认已获得权限”按钮来获得全部宝贝", true, "", ""))
                        {
                            return false;
                        }
                        break;
                    }
                case "taobao_item":
                case "tmall_item":
                case "chaoshi_item":
                case "jiyoujia_item":
                    {
                        // Redirects stay disabled for item fetches from here on, although init had
                        // enabled them.
                        webRequest.IsAllowAutoRedirect = false;
                        if (!DoLogin(Surffix, "_tb_token_", "正常情况无需要登录淘宝账号，直接点“确认已获得权限”按钮后开始下载", true, "", ""))
                        {
                            return false;
                        }
                        else
                        {
                            Set set = new Set();
                            // The id is the digits after "?id=" or "&id=", e.g.
                            // item.htm?spm=a1&id=12345 gives 12345. A parameter such as skuid=
                            // does not match, because the character before id= must be ? or &.
                            ItemId = RegexHelper.MatchOnceMultiLine(StartUrl, @"(?<=(&|\?)id=)\d+");
                            set.Id = ItemId;
                            set.Url = StartUrl;
                            Log.OutputInfo("起始地址：" + StartUrl);
                            SelectedSets.Add(set);
                            Log.OutputInfo(getCookieString("taobao.com", false));
                        }
                        return true;
                    }
                default:
                    return false;
            }



            string content = "";
            // Shops get a MainPage set for the home page at Index 1 before any products, so their
            // listed items start at Index 2.
            if (Type.EndsWith("_shop"))
            {
                //整店时先添加首页地址
                Set set = new Set();
                set.Name = "首页";
                set.Id = "MainPage";
                set.Index = 1;
                set.Category = "无";
                set.Url = string.Format("{0}{1}", Protocol, Domain);
                set.PreviewUrl = "";
                set.PhotoCount = -1;
                set.HasRight = true;
                set.AuthMode = AuthMode.DirectDownload;
                set.GenerateLocalAlbumFolderPhotoCount(this, false);
                PreviewSets.Add(set);
            }
            else
            {
                // Category crawling starts from UserArgs rather than from the StartUrl set by
                // init.
                StartUrl = UserArgs;
            }
            //如果设置为只显示首页，则无需获得第一页
            string onlyMainPage = Global.config.getValue("Alibaba.Taobao.OnlyMainPage");
            // When the setting Alibaba.Taobao.OnlyMainPage is "1", no page is fetched and content
            // stays empty for the naming and parsing calls below.
            if (onlyMainPage != "1")
            {
                content = webRequest.getStringData(StartUrl, cc, CurrentTemplate.CharSet, 2, true);
            }

            // Name is taken from the first page here; _detach_items tries again on each later page
            // while it is still empty.
            _get_shop_name(content);

            _detach_items(StartUrl, content, 1);
            return true;
        }

        /// <summary>
        /// 按传入的书网页标签获得相册名称
        /// </summary>
        /// <param name="content">整个网页的内容</param>
        private void _get_shop_name(string content)
        {
            // Each Type has its own markup pattern and a Taobao or Tmall label prefix; if nothing
            // matches, Name keeps whatever value it had before CheckName.
            if (Type == "taobao_item")
            {
                // Takes the text after class="shop-name" up to </span>, then the part before an
                // <i> tag, else the part after the 淘字号认证"> marker and before <span.
                System.Text.RegularExpressions.Match matchString = System.Text.RegularExpressions.Regex.Match(content, "(?<=class=\"shop-name\">).*?(?=</span>)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (matchString.Success)
                {
                    System.Text.RegularExpressions.Match matchString0 = System.Text.RegularExpressions.Regex.Match(matchString.Value, "(?<=>).*?(?=<i)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (matchString0.Success)
                    {
                        Name = "淘宝宝贝_" + matchString0.Value;
                    }
                    else
                    {
                        matchString0 = System.Text.RegularExpressions.Regex.Match(matchString.Value, "(?<=(淘字号认证\">)).*?(?=<span)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (matchString0.Success)
                        {
                            Name = "淘宝宝贝_" + matchString0.Value;
                        }
                    }
                }
                // Used only when the shop-name patterns gave nothing: the link text inside the
                // tb-shop-name div, with HTML removed.
                if (string.IsNullOrEmpty(Name))
                {
                    //备用方法，从tb-shop-name取得
                    string oneLine = RegexHelper.MatchOnceSingleLine(content, "(?<=class=\"tb-shop-name\">).*?(?=</div>)");
                    if (!string.IsNullOrEmpty(oneLine))
                    {
                        string name1 = RegexHelper.MatchOnceSingleLine(oneLine, "(?<=\">).*?(?=</a>)");
                        name1 = HtmlHelper.removeHtmlCode(name1);
                        Name = "淘宝宝贝_" + name1;
                    }
                }
            }
            else if (Type == "tmall_item")
            {
                System.Text.RegularExpressions.Match matchString = System.Text.RegularExpressions.Regex.Match(content, "(?<=\"slogo-shopname\").*?</a>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (matchString.Success)
                {
                    // Uses the <strong> text after slogo-shopname, else the first text between >
                    // and < in that match.
                    string shopName = RegexHelper.MatchOnceSingleLine(matchString.Value, "(?<=<strong>).*?(?=</strong>)");
                    if (string.IsNullOrEmpty(shopName))
                    {
                        shopName = RegexHelper.MatchOnceMultiLine(matchString.Value, "(?<=>).*?(?=<)");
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
                // Shop and category pages use the <span> text inside the shop-name anchor. Types
                // containing tmall_ get the Tmall label, while taobao_ and jiyoujia_ types get the
                // Taobao label.
                System.Text.RegularExpressions.Match matchString = System.Text.RegularExpressions.Regex.Match(content, "(?<=a\\s+class=\"shop-name\").*?(?=</a>)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (matchString.Success)
                {
                    System.Text.RegularExpressions.Match matchString0 = System.Text.RegularExpressions.Regex.Match(matchString.Value, "(?<=<span>).*?(?=</span>)", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (matchString0.Success)
                    {
                        if (Type.Contains("tmall_"))
                        {
                            Name = "天猫宝贝_" + matchString0.Value;
                        }
                        else
                        {
                            Name = "淘宝宝贝_" + matchString0.Value;
                        }
                    }
                }
            }
            // CheckName runs even when no pattern matched.
            Name = CheckName(Name);
        }

        /// <summary>
        /// 解析出所有items，获得下一页地址并保存结果
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        private void _detach_items(string url, string content, int curpage)
        {
            // curpage is the 1-based number of the page in content, and each following page is
            // handled by a recursive call, so the call depth grows by one per page; naming is
            // retried on every page until one yields a name.
            if (string.IsNullOrEmpty(Name))
            {
                _get_shop_name(content);
            }
            // Checked before each page, so turning EnableRun off stops the crawl at the next page
            // boundary.
            if (!Obremex.Download.Engine.GatherManager.Instance.EnableRun)
            {
                return;
            }

            Obremex.Download.Engine.GatherManager.Instance.RunPause();
            Delay(DelayType.PerTemplate, -1);

            //获得分类链接
            string searchUrl = RegexHelper.MatchOnceMultiLine(content, GetCacheValue("Category.SearchUrl"));
            if (!string.IsNullOrEmpty(searchUrl))
            {
                if (searchUrl.StartsWith("/"))
                {
                    searchUrl = Protocol + Domain + searchUrl;
                }
                searchUrl = searchUrl.Replace("&amp;", "&");
                webRequest.Refer = url;
                webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
                webRequest.SetHeaderValue("Accept-Language", "zh-CN,zh;q=0.8");
                content = webRequest.getStringData(searchUrl, cc, CurrentTemplate.CharSet, 2, true);
                // The response escapes quotes as \", which is undone so the attribute patterns
                // below can match plain quotes.
                content = content.Replace("\\\"", "\"");
                // A "sm" key marks a check page. Cookies are cleared, its url value is passed to
                // DoLogin, and the search URL is fetched once more. A false from DoLogin ends the
                // crawl, keeping the sets already collected.
                if (content.Contains("\"sm\""))
                {
                    string checkUrl = RegexHelper.MatchOnceMultiLine(content, @"(?<=url"":"").*?(?="")");
                    base.GatherManager.cookieManager.Clear();
                    if (!DoLogin(Surffix, "_tb_token_", "请登录淘宝账号或输入验证码，然后点“确认已获得权限”按钮后开始下载", true, "", checkUrl))
                    {
                        return;
                    }
                    content = webRequest.getStringData(searchUrl, cc, CurrentTemplate.CharSet, 2, true);
                    content = content.Replace("\\\"", "\"");
                }
            }
            //取得类别标签
            string category = RegexHelper.MatchOnceMultiLine(content, "(?<=J_TCrumbDropHd\">)(.*?)(?=<)");

            // The item block is the text from J_TItems to the next "pagination"; two other start
            // markers are tried in turn, and if all three fail the page is logged and the crawl
            // stops here.
            string items = RegexHelper.MatchOnceSingleLine(content, @"J_TItems(.*?)pagination");
            if (string.IsNullOrEmpty(items))
            {
                items = RegexHelper.MatchOnceSingleLine(content, @"pagination-mini(.*?)pagination");
                if (string.IsNullOrEmpty(items))
                {
                    items = RegexHelper.MatchOnceSingleLine(content, @"""pagination""(.*?)pagination");
                    if (string.IsNullOrEmpty(items))
                    {
                        Log.OutputInfo("解析类别页面items内容失败：" + content);
                        return;
                    }
                }
            }

            // Each product is a <dl class="item...">…</dl> or a <div class="desc...">…</div>
            // block.
            MatchCollection matchItems = RegexHelper.MatchSingleLine(items, @"(<dl class=""item(.*?)</dl>)|(<div class=""desc(.*?)</div>)");
            if (matchItems.Count == 0)
            {
                Log.OutputInfo("解析类别页面item内容失败：" + items);
                return;
            }
            foreach (System.Text.RegularExpressions.Match node in matchItems)
            {
                string text = node.Value;
                // The id comes from data-id, else from the digits after item.htm?id=; a block with
                // neither is skipped.
                string id = RegexHelper.MatchOnceMultiLine(text, @"(?<=data-id="")(.*?)(?=\"")");
                if (string.IsNullOrEmpty(id))
                {
                    id = RegexHelper.MatchOnceMultiLine(text, @"(?<=item.htm\?id=)\d+");
                    if (string.IsNullOrEmpty(id))
                        continue;
                }

                //取得产品名称
                string name = RegexHelper.MatchOnceMultiLine(text, @"(?<=alt="")(.*?)(?=\"")");
                if (string.IsNullOrEmpty(name))
                {
                    name = RegexHelper.MatchOnceMultiLine(text, @"(<a).*?(</a>)");
                    name = HtmlHelper.removeHtmlCode(name);
                    name = name.Trim();
                    if (string.IsNullOrEmpty(name))
                        continue;
                }

                string itemUrl = RegexHelper.MatchOnceMultiLine(text, @"(?<=href="")(.*?)(?=\"")");
                // Blocks without an href are dropped without logging; the preview image comes from
                // data-ks-lazyload and may be empty.
                if (!string.IsNullOrEmpty(itemUrl))
                {
                    if (itemUrl.StartsWith("//"))
                    {
                        itemUrl = "https:" + itemUrl;
                    }
                    string previewImageName = RegexHelper.MatchOnceMultiLine(text, @"(?<=data-ks-lazyload="")(.*?)(?=\"")");

                    string title = name;
                    string link = itemUrl;
                    Set set = new Set();
                    set.Name = HtmlHelper.removeHtmlCode(title);
                    set.Id = id.ToString();
                    // Index continues from PreviewSets.Count, so numbering runs across pages: with
                    // a home-page set and 20 items on page one, the first item of page two gets
                    // Index 22.
                    set.Index = PreviewSets.Count + 1;
                    set.Category = category;
                    set.Url = link;
                    set.PreviewUrl = previewImageName;
                    set.PhotoCount = -1;
                    set.HasRight = true;
                    set.AuthMode = AuthMode.DirectDownload;
                    set.GenerateLocalAlbumFolderPhotoCount(this, false);
                    PreviewSets.Add(set);
                }
            }

            //获得下一页链接
            string nextPageUrl = RegexHelper.MatchOnceMultiLine(content, GetCacheValue("Category.GetNextUrl"));
            if (!string.IsNullOrEmpty(nextPageUrl))
            {
                if (nextPageUrl.ToLower().StartsWith("//"))
                {
                    nextPageUrl = "https:" + nextPageUrl;
                }
                // The page number comes from pageNo= or pageNum=, and the link is followed only if
                // it equals curpage + 1. For example, on page 3 a pageNo=4 link is fetched, while
                // a pageNo=2 link or no number ends the crawl, so the recursion never loops back.
                string page = RegexHelper.MatchOnceMultiLine(nextPageUrl, @"(?<=((pageNo)|(pageNum))=)\d+");
                if (!string.IsNullOrEmpty(page))
                {
                    int nNextPage = int.Parse(page);
                    if (nNextPage == curpage + 1)
                    {
                        Delay(DelayType.PerPage, -1);
                        string newContent = webRequest.getStringData(nextPageUrl, cc, CurrentTemplate.CharSet, 2, true);
                        // An empty response ends the crawl.
                        if (!string.IsNullOrEmpty(newContent))
                        {
                            // This checks the newly fetched page for "sm". After login the page
                            // is fetched again.
                            if (newContent.Contains("\"sm\""))
                            {
                                // Here the current page url, not a url from the response, goes to
                                // DoLogin, and cookies are not cleared first.
                                if (!DoLogin(Surffix, "_tb_token_", "正常情况无需要登录淘宝账号，直接点“确认已获得权限”按钮后开始下载", true, "", url))
                                {
                                    return;
                                }
                                newContent = webRequest.getStringData(nextPageUrl, cc, CurrentTemplate.CharSet, 2, true);
                            }
                            // The next page is parsed by recursion with its own number as curpage.
                            _detach_items(nextPageUrl, newContent, nNextPage);
                        }
                    }
                }
            }
        }
    }
}
