/*
 * Turns a Taobao or Tmall item, category or shop url into download sets of product photos and
 * videos, and into spreadsheet rows of product data. check_input screens the url first. init then
 * classifies it into Type and fills StartUrl, Host, Domain, Surffix and ShopPrefix, which
 * detach_tasks reads afterwards. For shops and categories, detach_tasks fills PreviewSets by
 * paging through listing pages with the recursive _detach_items; for a single item it puts one set
 * into SelectedSets. detach_items later loads each set's item page, stores ItemId for
 * _detach_mobile_photo, and calls whichever collectors the configuration switches on, while
 * detach_data_packages_column_head lays out header columns that detach_data_packages must fill in
 * the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Gather;
using Obremex.CommonLib.Model.Tables;
using Path = Obremex.CommonLib.IO.Path;
using Alibaba = Obremex.Download.Core;

namespace Obremex.Download.Album
{
    /// <summary>
    /// Site handler whose public fields are filled by init and detach_tasks and then read by the
    /// gathering methods, so init has to run before any of them.
    /// </summary>
    public class TaobaoSite : pySite
    {
        /// <summary>
        /// Host with its first label removed: the pattern matches everything after the first dot,
        /// so a host "shop1.taobao.com" gives "taobao.com". Item logins and verification logins
        /// pass it to DoLogin as the domain.
        /// </summary>
        public string Surffix = "";
        public string UrlPrefix = "";
        /// <summary>
        /// Taken from Host by a pattern that ends at the ".taobao." or ".tmall." label; init sets
        /// it only for whole-shop urls.
        /// </summary>
        public string ShopPrefix = "";
        /// <summary>
        /// Prefixed to Host whenever this class builds a shop, search or widget url, whatever
        /// scheme the input url had.
        /// </summary>
        public string Protocol = "https://";
        /// <summary>
        /// Set from the "id" query parameter in detach_tasks for item urls, then replaced by the
        /// template's item_id value in detach_items; _detach_mobile_photo builds its request urls
        /// from it.
        /// </summary>
        public string ItemId = "";

        public TaobaoSite()
            : base()
        {
        }
        /// <summary>
        /// Accepts a url by plain substring tests on the whole string, so a supported domain
        /// appearing anywhere in it, even in the query, yields "ok". The jiyoujia case returns a
        /// tip text instead of one of the two fixed codes.
        /// </summary>
        public override string check_input(string url)
        {            
            string ruleName = "taobao.item";
            string input_url =  RequestRule(url, ruleName);
            if( (url.Contains("taobao.com") || url.Contains("tmall.hk") || url.Contains("tmall.com") || url.Contains("taiwan.tmall.com")) ||
                url.Contains("yao.95095.com"))
            {
                return "ok";
            }
            else if(url.Contains("jiyoujia.com"))
            {
                return _("album.taobao.jiyoujia.tip", "请选择极有家网站（全能版支持）");
            }
            else
            {
                return "error";
            }
        }
        /// <summary>
        /// Registers cookie domains, classifies the url into Type by host and path markers, and
        /// returns false when the host contains neither ".taobao.com" nor ".tmall."; a bare host
        /// such as "taobao.com" has no leading dot and so also returns false. Each branch tests
        /// item markers first, then category markers, and treats everything else as a whole shop,
        /// so a url carrying both "/item/" and "category-" counts as an item.
        /// </summary>
        public override bool init(string url)
        {
            this.cookie_domains.Add("taobao.com");
            this.cookie_domains.Add("tmall.hk");
            this.cookie_domains.Add("tmall.com");
            this.cookie_domains.Add("taiwan.tmall.com");
            this.cookie_domains.Add("rate.taobao.com");
            this.cookie_domains.Add("rate.tmall.com");
            // Rewrites the yao.95095 host into a Tmall one so the Tmall branch below handles it,
            // e.g. host "detail.yao.95095.com" becomes "detail.tmall.com".
            url = url.Replace("yao.95095", "tmall");

            if(url.Contains("world.taobao.com"))
            {//世界站目前采集数据乱码
                this.CurrentTemplate.CharSet = "utf-8";
            }
            this.StartUrl = url;
            this.Host = Obremex.CommonLib.Net.Uri.getHost(url);
            this.Domain = Obremex.CommonLib.Net.Uri.getDomain(url);
            this.Surffix = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(this.Host, @"(?<=\.)(.*)");
            // Redirects are followed while listing pages are read; detach_tasks turns them off
            // again for item pages.
            webRequest.IsAllowAutoRedirect = true;
            if(this.Host.Contains(".taobao.com"))
            {
                if(url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    this.Type = "taobao_item";
                    this.UrlPrefix = url;
                }
                else if(url.Contains("category-"))
                {
                    this.Type = "taobao_category";
                    this.StartIsSet = true;
                    this.SetTip(_("album.taobao.category.longtime.tip", "淘宝整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待"));
                }
                else
                {
                    this.Type = "taobao_shop";
                    this.StartIsSet = true;
                    // A shop url that is not already a search page is replaced by Protocol + Host
                    // + "/search.htm?search=y", the search listing on the same host.
                    if(!this.StartUrl.Contains("search.htm"))
                    {
                        this.StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Host);
                    }
                    this.ShopPrefix = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(Host, @"(.*?).taobao.");
                    this.SetTip(_("album.taobao.category.longtime.tip", "淘宝整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待"));
                }
                return true;
            }
            else if(this.Host.Contains(".tmall."))
            {
                if (url.Contains("/item.htm?") || url.Contains("/item/"))
                {
                    this.Type = "tmall_item";
                    this.UrlPrefix = "UrlPrefix";
                }
                else if(url.Contains("chaoshi.detail"))
                {
                    this.Type = "chaoshi_item";
                }
                else if(url.Contains("category-"))
                {
                    this.Type = "tmall_category";
                    this.StartIsSet = true;
                    this.SetTip(_("album.taobao.category.longtime.tip", "天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待"));
                }
                else
                {
                    this.Type = "tmall_shop";
                    if(!this.StartUrl.Contains("search.htm"))
                    {
                        this.StartUrl = string.Format("{0}{1}/search.htm?search=y", Protocol, Host);
                    }
                    this.ShopPrefix = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(Host, @"(.*?).tmall.");
                    this.StartIsSet = true;
                    this.SetTip(_("album.taobao.category.longtime.tip", "天猫整店或分类下载时，1-2分钟无提取进度是正常现象，请耐心等待"));
                }
                return true;
            }
            return false;
        }
        #region 收集相册及相片
        /// <summary>
        /// For shop and category types this asks DoLogin for the "_tb_token_" cookie on Domain,
        /// fetches StartUrl, reads the shop name and, unless only the main page is wanted, walks
        /// every listing page into PreviewSets. For item types the login targets Surffix instead,
        /// and one set whose Id is the item id is queued in SelectedSets. A failed DoLogin returns
        /// false before any set is added; an unknown Type returns true with no sets.
        /// </summary>
        public override bool detach_tasks()
        {
            base.detach_tasks();
            switch (this.Type)
            {
                case "taobao_shop":
                case "tmall_shop":
                case "taobao_category":
                case "tmall_category":
                    Common.CheckLowVersion();
                    if (!this.DoLogin(this.Domain, "_tb_token_", _("album.taobao.category.needlogin.tip", "是否需要登录淘宝账号请查阅官网教程，登录后点“确认已获得权限”按钮来获得全部宝贝"), true))
                    {
                        return false;
                    }
                    string content = "";
                    // Only whole shops get the extra "MainPage" preview set with Index 1, and
                    // listed items continue numbering from PreviewSets.Count + 1; a category
                    // instead replaces StartUrl with UserArgs before the fetch below.
                    if (this.Type.EndsWith("_shop"))
                    {
                        //增加首页
                        Obremex.Download.Core.Set set = new Set();
                        set.Name = _("album.taobao.mainpage.text", "首页");
                        set.Id = "MainPage";
                        set.Index = 1;
                        set.Category = _("album.taobao.nothing.text", "无");
                        set.Url = string.Format("{0}{1}", Protocol, Host);
                        set.PreviewUrl = "";
                        set.PhotoCount = -1;
                        set.HasRight = true;
                        set.AuthMode = AuthMode.Permission;
                        set.GenerateLocalAlbumFolderPhotoCount(this);
                        this.PreviewSets.Add(set);
                    }
                    else
                    {
                        this.StartUrl = this.UserArgs;
                    }
                    // The start page is fetched once here and serves both for the shop name and as
                    // the first listing page.
                    content = webRequest.getStringData(this.StartUrl, cc, CurrentTemplate.CharSet, 2, true);
                    // With the setting "1" only the shop name is read, so a shop keeps just its
                    // MainPage set and a category gets no sets at all.
                    string mainpageOnly = Global.config.getValue("Alibaba.Taobao.OnlyMainPage");
                    if(mainpageOnly=="1")
                    {
                        _get_shop_name("category", content);
                    }
                    else
                    {
                        _get_shop_name("category", content);
                        _detach_items(this.StartUrl, content, 1);
                    }
                    return true;
                case "taobao_item":
                case "tmall_item":
                case "chaoshi_item":
                    // Item pages are fetched without following redirects; nothing in this class
                    // turns the flag back on after this point.
                    webRequest.IsAllowAutoRedirect = false;
                    if(!this.DoLogin(this.Surffix, "_tb_token_", _("album.taobao.item.login.tip", "是否需要登录淘宝账号请查阅官网教程，直接点“确认已获得权限”按钮后开始下载"), true))
                    {
                        return false;
                    }
                    Obremex.Download.Core.Set set2 = new Set();
                    // Takes the digits after "?id=" or "&id=", e.g. a start url ending
                    // "item.htm?spm=x&id=12345" gives "12345"; a url without that parameter yields
                    // an empty Id.
                    ItemId = RegexHelper.MatchOnceMultiLine(this.StartUrl, @"(?<=(&|\?)id=)\d+");
                    set2.Id = ItemId;
                    set2.Url = this.StartUrl;
                    Log.OutputInfo("起始地址：" + StartUrl);
                    SelectedSets.Add(set2);
                    return true;
            }
            return true;
        }
        /// <summary>
        /// Sets Name from page content and passes it through CheckName. With from "item" the rule
        /// depends on Type, and for shop or category types none of the three branches matches, so
        /// Name keeps its earlier value and only goes through CheckName again. An unknown from
        /// value also leaves Name unchanged before CheckName.
        /// </summary>
        private void _get_shop_name(string from, string content)
        {
            switch(from)
            {
                case "item":
                    if(this.Type=="taobao_item")
                    {
                        this.Name = this.CurrentTemplate.pyGet<string>("basic", "shop_name_by_taobao_item", content);
                    }
                    else if(this.Type=="tmall_item")
                    {
                        this.Name = this.CurrentTemplate.pyGet<string>("basic", "shop_name_by_tmall_item", content);
                    }
                    else if(this.Type=="chaoshi_item")
                    {
                        this.Name = _("album.taobao.sitename.tmallchaoshi.text", "天猫超市");
                    }
                    break;
                case "category":
                    this.Name = this.CurrentTemplate.pyGet<string>("basic", "shop_name_by_category", content);
                    break;
            }
            this.Name = CheckName(this.Name);
        }
        /// <summary>
        /// Reads one listing page per call and recurses on the next-page link, so the recursion
        /// depth equals the page count. Each pass may swap content for the asynchronous listing
        /// response and turns every usable entry into a preview set. It stops at a disabled gather
        /// run, an empty item list, a missing next link, an empty next page or a refused login.
        /// </summary>
        private void _detach_items(string url, string content, int curpage)
        {
            // The shop name is only read here if detach_tasks did not already set it.
            if(string.IsNullOrEmpty(this.Name))
            {
                _get_shop_name("category", content);
            }
            // Paging stops silently once the gather manager is no longer enabled; sets already
            // added stay in PreviewSets.
            if (!GatherManager.Instance.EnableRun) return;
            GatherManager.Instance.RunPause();
            Delay(DelayType.Page);
            //AJax要求淘宝账号登录            
            string search_asyn_url = this.CurrentTemplate.pyGet<string>("list", "search_asyn_url", content);
            // When the template finds an asynchronous listing url, its response replaces the page
            // content for all parsing below.
            if(!string.IsNullOrEmpty(search_asyn_url))
            {
                // A relative async url is made absolute on the shop host, and "&amp;" is unescaped
                // because the url was read from HTML.
                if(search_asyn_url.StartsWith("/"))
                {
                    search_asyn_url = Protocol + this.Host + search_asyn_url;
                }
                search_asyn_url = search_asyn_url.Replace("&amp;", "&");
                webRequest.Refer = url;
                // Sent with the listing page as referer and an XMLHttpRequest header.
                webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
                content = webRequest.getStringData(search_asyn_url, cc, CurrentTemplate.CharSet, 2, true);
                // Unescapes quotes so that a body like {\"url\":\"x\"} reads {"url":"x"} and the
                // plain-quote patterns of the template and the checks below can match.
                content = content.Replace("\\\"", "\"");
                // A "sm" key marks a verification response. Its "url" value, the text up to the
                // next quote, is handed to DoLogin after the shared cookie manager is cleared; on
                // success the same listing url is requested again, and a failed DoLogin ends
                // paging.
                if(content.Contains(@"""sm"""))
                {
                    string resultUrl = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(content, @"(?<=url"":"").*?(?="")");
                    GatherManager.cookieManager.Clear();
                    if (!this.DoLogin(this.Surffix, "_tb_token_", _("album.taobao.mustlogin.tip", "请登录淘宝账号或输入验证码，然后点“确认已获得权限”按钮后开始下载"), true, "", resultUrl))
                    {
                        return;
                    }
                    content = webRequest.getStringData(search_asyn_url, cc, CurrentTemplate.CharSet, 2, true);
                    content = content.Replace("\\\"", "\"");
                }
            }
            // Decided from StartUrl, not from the page, and passed to the template rules for items
            // and for the next-page link.
            bool isTmall = this.StartUrl.Contains("tmall");
            List<SetEntity> items = this.CurrentTemplate.pyGet<List<SetEntity>>("list", "items", content, isTmall);
            // An empty list ends paging here even if the page carries a next link.
            if (items.Count == 0)
            {
                return;
            }
            // Entries whose name is blank after HTML removal and trimming, or whose url is empty,
            // are skipped without using up an index.
            foreach (SetEntity entity in items)
            {
                string id = entity.Id;
                string name = entity.Name;
                name = HtmlHelper.removeHtmlCode(name);
                name = name.Trim();
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                string curl = entity.Url;
                if(string.IsNullOrEmpty(curl))
                {
                    continue;
                }
                // A protocol-relative value starting "//" gets "https:" prepended.
                if(curl.StartsWith("//"))
                {
                    curl = "https:" + curl;
                }
                string previewUrl = entity.PrivewUrl;
                string category = name;
                string fnid = id;
                string sturl = curl;
                Obremex.Download.Core.Set item = new Obremex.Download.Core.Set();
                item.Name = HtmlHelper.removeHtmlCode(category);
                item.Id = fnid.ToString();
                // Numbering continues across pages: with MainPage and 20 sets from page one
                // already present, the first set of page two gets Index 22.
                item.Index = this.PreviewSets.Count + 1;
                item.Category = entity.Category;
                item.Url = sturl;
                item.PreviewUrl = previewUrl;
                item.PhotoCount = -1;
                item.HasRight = true;
                item.AuthMode = AuthMode.Permission;
                item.GenerateLocalAlbumFolderPhotoCount(this);
                this.PreviewSets.Add(item);
            }
            
            string next_url = this.CurrentTemplate.pyGet<string>("list", "nextpage_url", content, isTmall);
            if (!string.IsNullOrEmpty(next_url))
            {
                string nexturl = next_url;
                if(nexturl.ToLower().StartsWith("//"))
                {
                    nexturl = "https:" + nexturl;
                }
                Delay(DelayType.Normal);
                string newContent = webRequest.getStringData(nexturl, cc, CurrentTemplate.CharSet, 2, true);
                // An empty next page ends the recursion without an error.
                if (!string.IsNullOrEmpty(newContent))
                {
                    // The verification check looks at the page just fetched. If it asks for
                    // verification, login is requested against this page's url and the next page
                    // is fetched again.
                    if(newContent.Contains(@"""sm"""))
                    {
                        if (!this.DoLogin(this.Surffix, "_tb_token_", _("album.taobao.mustlogin.tip", "请登录淘宝账号或输入验证码，然后点“确认已获得权限”按钮后开始下载"), true, "", url))
                        {
                            return;
                        }
                        newContent = webRequest.getStringData(nexturl, cc, CurrentTemplate.CharSet, 2, true);
                    }
                    // The next page is passed on with nexturl as its own url, so that url becomes
                    // the referer-side address used if the following page asks for verification.
                    _detach_items(nexturl, newContent, curpage + 1);
                }
            }
        }
        #endregion

        #region 采集相册下的相片
        /// <summary>
        /// Gathers the downloadable files of one set. The item page comes from the template's
        /// detach_item_content rule, and an empty result adds nothing. The page then sets ItemId,
        /// the shop name and the set name, and the collectors run in a fixed order. For the
        /// MainPage set the home page photos are added and the set keeps its name, but the item
        /// collectors below still run on the same home page content.
        /// </summary>
        public override void detach_items(Obremex.Download.Core.Set set)
        {
            webRequest.KeepAlive = true;
            string item_content = this.CurrentTemplate.pyGet<string>("basic","detach_item_content", set.Url, set);
            if (string.IsNullOrEmpty(item_content)) return;
            ItemId = this.CurrentTemplate.pyGet<string>("basic", "item_id", item_content);
            _get_shop_name("item", item_content);
            string set_name = _get_set_name(set, item_content);
            if(set.Id=="MainPage")
            {
                _detach_mainpage_photo(set, item_content);
            }
            else
            {
                set.Name = set_name;
                set.GenerateName(set_name);
            }
            // Each of these switches is on unless its value is exactly "0", so a missing setting
            // counts as on; the "Other" switch below is the exception and needs exactly "1".
            string options1 = Global.config.getValue("Alibaba.Taobao.Download.MainPhoto");
            string options2 = Global.config.getValue("Alibaba.Taobao.Download.SKU");
            string options3 = Global.config.getValue("Alibaba.Taobao.Download.Description");
            string options4 = Global.config.getValue("Alibaba.Taobao.Download.Mobile");
            string options5 = Global.config.getValue("Alibaba.Taobao.Download.Video");
            string options6 = Global.config.getValue("Alibaba.Taobao.Download.Comment");
            string options7 = Global.config.getValue("Alibaba.Taobao.Download.Other");
            if (options1 != "0")
            {
                _detach_main_photo(set, item_content);
            }
            if (options2 != "0")
            {
                _detach_sku_photo(set, item_content);
            }
            if (options3 != "0")
            {
                Delay(DelayType.Item);
                string desc_content = this.CurrentTemplate.pyGet<string>("vip", "detach_desc_content", item_content, set);
                _detach_description_photo(set, desc_content);
            }
            // The fetch url is followed whatever the description switch says; _detach_fetch_photo
            // applies its own top and bottom switches.
            string fetch_url = this.CurrentTemplate.pyGet<string>("vip", "fetch_url", item_content);
            if (!string.IsNullOrEmpty(fetch_url))
            {
                if(fetch_url.StartsWith("//"))
                {
                    fetch_url = "https:" + fetch_url;
                }
                _detach_fetch_photo(set, fetch_url);
            }
            if (options4 != "0")
            {
                Delay(DelayType.Item);
                _detach_mobile_photo(set, item_content);
            } 
                      
            if(options5 != "0")
            {
                string mainvideo_url = this.CurrentTemplate.pyGet<string>("vip", "main_video_url", item_content);
                // An extension that is empty or longer than 10 characters is replaced by ".mp4".
                string mainvideo_ext = Path.getExtName(mainvideo_url);
                if(string.IsNullOrEmpty(mainvideo_ext) || mainvideo_ext.Length>10)
                {
                    mainvideo_ext = ".mp4";
                }
                // At most one main video is added, always with id "1" and index 1.
                if (!string.IsNullOrEmpty(mainvideo_url))
                set.AddPhoto(Core.Item.createPhoto(set, "1", 1, mainvideo_url, _("album.taobao.mainvideo.text", "主图视频"), mainvideo_ext));
            }
            if(options7 == "1")
            {
                // Arguments are evaluated left to right, so the first photo gets id "1" and index
                // 1, while index is already 2 when its label suffix is built; empty urls are
                // skipped without using a number.
                List<string> photos = this.CurrentTemplate.pyGet<List<string>>("vip", "qualification_photos", item_content);
                int index = 1;
                foreach(string url in photos)
                {
                    string purl = url;
                    if(!string.IsNullOrEmpty(purl))
                    {
                        set.AddPhoto(Core.Item.createPhoto(set, index.ToString(), index++, purl, _("album.taobao.zhibao.text", "质保图") + index.ToString()));
                    }
                }
            }            
        }

        /// <summary>
        /// Lays out header row 0: index, name, an optional main-picture column when ExportPicture
        /// is "1", market price, sale price, link, brand and sale attributes. ColumnPosition ends
        /// at the last column, x = 7 with the picture column and 6 without. CurrentPosition then
        /// points at row 1, column 0, and detach_data_packages must add its cells in this same
        /// order.
        /// </summary>
        public override void detach_data_packages_column_head()
        {
            int x = 0, y = 0;
            this.Parent.DataPackages.add_column(x, y, _("album.taobao.data.column.headtext.index", "序号"));
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.name", "名称"));
            string export_pic = Global.config.getValue("ExportPicture");
            if(export_pic=="1")
            {
                this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.mainpic", "主图"));
            }
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.market.price", "市场价"));
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.sale.price", "销售价"));
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.url", "宝贝链接"));
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.brand", "品牌"));
            this.Parent.DataPackages.add_column(++x, y, _("album.taobao.data.column.headtext.sku", "销售属性"));
            this.Parent.DataPackages.ColumnPosition.x = x;
            this.Parent.DataPackages.ColumnPosition.y = y;
            this.Parent.DataPackages.CurrentPosition.x = 0;
            this.Parent.DataPackages.CurrentPosition.y = 1;
        }
        /// <summary>
        /// Builds one data row for a set from its cached page, or from a fresh fetch when Cache is
        /// empty. The first cell is CurrentPosition.y as read here; this method does not move that
        /// position itself. Every non-empty attribute gets its own cell after brand, so a product
        /// with three attributes fills three columns from the sale-attribute header onward.
        /// </summary>
        public override void detach_data_packages(Set set)
        {
            string pageContent = "";
            if (!string.IsNullOrEmpty(set.Cache))
            {
                pageContent = set.Cache;
            }
            else
            {
                pageContent = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet, 2, true);
            }
            List<Cell> rowcells = new List<Cell>();
            int row = this.Parent.DataPackages.CurrentPosition.y;
            rowcells.Add(new Cell() { value = row.ToString() });
            bool flag = false;
            // Tmall urls switch the realprice_url rule through the flag.
            if(set.Url.Contains("tmall"))
            {
                flag = true;
            }
            //读取真实价格
            string url_price = this.CurrentTemplate.pyGet<string>("data", "realprice_url", pageContent, flag);
            string price = "";
            // The real price comes from a second request, read as gbk with the item url as
            // referer; without that url, or with an empty reply, the sale price cell stays empty.
            if(!string.IsNullOrEmpty(url_price))
            {
                if(url_price.StartsWith("//"))
                {
                    url_price = "https:" + url_price;
                }
                webRequest.Refer = set.Url;
                string  urlContent = webRequest.getStringData(url_price, cc, "gbk", 2, true);
                if(!string.IsNullOrEmpty(urlContent))
                {
                    price = this.CurrentTemplate.pyGet<string>("data", "realprice_value", urlContent);
                }
            }
            //品牌
            string brand = this.CurrentTemplate.pyGet<string>("data", "brand_name", pageContent);
            brand = HttpUtility.HtmlDecode(brand);
            string title = this.CurrentTemplate.pyGet<string>("data", "good_name", pageContent);
            //主图
            byte[] mainimage = null;
            // The picture bytes come from the first photo's saved file; File.ReadAllBytes throws
            // if that file does not exist, so a row expects the set's first photo already on disk.
            if(set.Photos.Count>0)
            {
                mainimage = File.ReadAllBytes(set.Photos[0].Filepath);
            }
            string market_price = this.CurrentTemplate.pyGet<string>("data", "good_price", pageContent);           

            rowcells.Add(new Cell() { value = title });
            string export_pic = Global.config.getValue("ExportPicture");            
            if(export_pic=="1")
            {
                rowcells.Add(new Cell() { value = mainimage, type = Obremex.CommonLib.Model.Tables.ValueType.Image });
            }
            rowcells.Add(new Cell() { value = market_price });
            rowcells.Add(new Cell() { value = price });
            // The link column holds the item's url.
            rowcells.Add(new Cell() { value = set.Url });
            rowcells.Add(new Cell() { value = brand });
            // Each non-empty attribute string becomes one extra cell, in the order the template
            // returns them.
            List<string> lstSkus = this.CurrentTemplate.pyGet<List<string>>("data", "attributes", pageContent);
            foreach(string pair in lstSkus)
            {
                if (string.IsNullOrEmpty(pair))
                {
                    continue;
                }
                rowcells.Add(new Cell() { value = pair });
            }
            this.Parent.AddRow(rowcells);
        }

        /// <summary>
        /// 获取相清名。对多图所有情况都有优化：有素材编号按素材名称，没有则按相册名称；没相册名称则按标题
        /// </summary>
        /// <param name="set"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private string _get_set_name(Obremex.Download.Core.Set set, string content)
        {
            // Precedence: the material code when the folder rule is "MaterialCode", then the fixed
            // main-page label for the MainPage set (which overrides any material code), then the
            // item_name rule, then the page title. Each later source is tried only while the name
            // is still empty, and null comes back when all of them are empty.
            string set_name = "";
            string folderSaveRule = Global.config.getValue("Alibaba.Taobao.FolderSaveRule");
            if(folderSaveRule=="MaterialCode")
            {
                set_name = this.CurrentTemplate.pyGet<string>("basic", "material_code", content);
            }            
            if(set.Id=="MainPage")
            {
                set_name = _("album.taobao.mainpage.text", "首页");
            }
            if (string.IsNullOrEmpty(set_name))//相册名称优先于等于主标题(默认)
            {
                set_name = this.CurrentTemplate.pyGet<string>("basic", "item_name", content);                
            }
            if (string.IsNullOrEmpty(set_name))
            {
                set_name = RegexHelper.MatchOnceSingleLine(content, @"(?<=<title>).*?(?=</title>)");                
            }
            if (string.IsNullOrEmpty(set_name)) return null;
            set_name = HtmlHelper.removeHtmlCode(set_name);
            // Strips the trailing site suffix of page titles, e.g. "Red Cup-淘宝网" becomes "Red
            // Cup".
            if (set_name.EndsWith("-淘宝网"))
            {
                set_name = set_name.Substring(0, set_name.Length - "-淘宝网".Length);
            }
            return set_name;
        }
        /// <summary>
        /// 采集数据包
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private List<string> _detach_datapackage(string content)
        {
            // Returns seven values in fixed order: brand, title, list price, lowest real price,
            // StartUrl rather than a set url, item number and the attribute text. All of them are
            // read with regular expressions straight from the page, whereas detach_data_packages
            // uses template rules.
            List<string> values = new List<string>();
            var price = "";

            // The real-price url comes from the wholeSibUrl value, or from initApi when that is
            // missing, and is fetched as gbk with StartUrl as referer.
            var tbRealUrl = RegexHelper.MatchOnceMultiLine(content, @"(?<=wholeSibUrl"":"").*?(?="")");
            if (string.IsNullOrEmpty(tbRealUrl))
            {
                tbRealUrl = RegexHelper.MatchOnceMultiLine(content, @"(?<=initApi"":"").*?(?="")");
            }
            if(!string.IsNullOrEmpty(tbRealUrl))
            {
                if(tbRealUrl.StartsWith("//"))
                {
                    tbRealUrl = "https:" + tbRealUrl;
                }
                webRequest.Refer = this.StartUrl;
                var tbRealContent = webRequest.getStringData(tbRealUrl, cc, "gbk", 2, true);
                if (!string.IsNullOrEmpty(tbRealContent))
                {
                    price = RegexHelper.MatchOnceMultiLine(tbRealContent, @"(?<=price:"").*?(?="")");
                    if (string.IsNullOrEmpty(price))
                    {
                        // Without a "price:" value, the lowest parseable "price" entry wins, and
                        // 99999999 marks that none parsed. For entries "39.00", "29.90" and "abc",
                        // the entry 29.90 wins; with no parseable entry, price stays empty.
                        MatchCollection mcs = RegexHelper.MatchMultiLine(tbRealContent, @"(?<=""price"":"").*?(?="")");
                        decimal mprice = 99999999;
                        foreach (Match m in mcs)
                        {
                            var priceObject = m.Value;
                            decimal mcprice = 0;
                            if(decimal.TryParse(priceObject, out mcprice))
                            {
                                if(mcprice < mprice) mprice = mcprice;
                            }
                        }

                        if (mprice != 99999999) 
                        {
                            price = mprice.ToString();
                        }
                        else
                        {
                            price = "";
                        }
                    }
                }
            }
            // Brand and item number are the text after their label up to the next tag,
            // HTML-decoded.
            var brand = RegexHelper.MatchOnceMultiLine(content, @"(?<=品牌:).*?(?=<)"); ;
            brand = HttpUtility.HtmlDecode(brand);
            var name = RegexHelper.MatchOnceMultiLine(content, @"(?<=data-title="").*?(?="")");
            if (string.IsNullOrEmpty(name))
            {
                name = RegexHelper.MatchOnceMultiLine(content, @"(?<=""title"":"").*?(?="")");
            }
            // The list price is a "price:" value up to the next comma, or the defaultItemPrice
            // value when that is absent.
            var jgPrice = RegexHelper.MatchOnceMultiLine(content, @"(?<=price:).*?(?=,)");
            if(string.IsNullOrEmpty(jgPrice))
            {
                jgPrice = RegexHelper.MatchOnceMultiLine(content, @"(?<=defaultItemPrice"":"").*?(?="")");
            }
            var sale = RegexHelper.MatchOnceMultiLine(content, @"(?<=货号:).*?(?=<)"); ;
            sale = HttpUtility.HtmlDecode(sale);
            // The attribute list has whitespace between items removed, each opening li tag turned
            // into 【 and each closing tag into 】, and the remaining tags stripped. So <li
            // title="a">Color: Red</li> <li>Size: M</li> becomes 【Color: Red】【Size: M】.
            var skus = RegexHelper.MatchOnceSingleLine(content, @"(?<=class=""attributes-list"">).*?(?=</ul>)");
            if (string.IsNullOrEmpty(skus))
            {
                skus = RegexHelper.MatchOnceSingleLine(content, @"(?<=J_AttrUL"">).*?(?=</ul>)");
            }
            skus = HttpUtility.HtmlDecode(skus);
            skus = Regex.Replace(skus, @"(?<=</li>)\s+(?=<li)", "");            
            skus = StringHelper.removeControlChar(skus);
            skus = Regex.Replace(skus, @"(<li.*?).*?>", "【");
            skus = skus.Replace("</li>", "】");
            skus = HtmlHelper.removeHtmlCode(skus);

            values.Add(brand);
            values.Add(name);
            values.Add(jgPrice);
            values.Add(price);
            values.Add(StartUrl);
            values.Add(sale);
            values.Add(skus);

            return values;
        }

        /// <summary>
        /// Adds the images of the shop home page and of each custom widget on it. Only .jpg, .gif,
        /// .png and .jpeg urls count, and one Hashtable drops repeats across the home page and all
        /// widgets. Ids restart at 1 for each widget, so they repeat between groups; only home page
        /// photos get the auto-join group when that setting is on.
        /// </summary>
        private void _detach_mainpage_photo(Obremex.Download.Core.Set album, string content)
        {
            bool autoJoin = Global.config.getBoolValue("Alibaba.Taobao.IsAutoJoinMainPage", false);
            Hashtable ht = new Hashtable();
            if (!string.IsNullOrEmpty(content))
            {
                int index = 1;
                List<string> mainpagePhotos = this.CurrentTemplate.pyGet<List<string>>("list", "mainpage_photos", content);               
                foreach (string mainpagePhoto in mainpagePhotos)
                {
                    string url = mainpagePhoto;
                    string mainpagePhotoExtName = Path.getExtName(url).ToLower();
                    if (mainpagePhotoExtName == ".jpg" || mainpagePhotoExtName == ".gif" || mainpagePhotoExtName == ".png" || mainpagePhotoExtName == ".jpeg")
                    {
                        if(url.StartsWith("//")) url = "https:" + url;
                        string id = index.ToString();
                        if (ht.Contains(url))
                        {
                            continue;
                        }
                        ht.Add(url, "");
                        Obremex.Download.Core.Item photo = Core.Item.createPhoto(album, id, index, url, _("album.taobao.mainpage.text", "首页"));
                        if(autoJoin)
                        {
                            photo.AutoJoinGroup = "mainpage";
                        }
                        album.AddPhoto(photo);
                        index++;
                    }
                }
                //首页自定义区
                List<string> mainpageWidgetUrls = this.CurrentTemplate.pyGet<List<string>>("list", "mainpage_widget_urls", content);                
                // Each widget url is taken as a path on the shop host, Protocol + Host + "/" +
                // widgetUrl, and its reply has escaped quotes undone before the widget photo rule
                // runs.
                foreach (string widgetUrl in mainpageWidgetUrls)
                {
                    int widgetIndex = 1;
                    string widgetContentUrl = string.Format("{0}{1}/{2}", Protocol, Host, widgetUrl);
                    string widgetContent = webRequest.getStringData(widgetContentUrl, cc, CurrentTemplate.CharSet, 2, true);
                    widgetContent = widgetContent.Replace("\\\"", "\"");
                    index = 1;
                    if(!string.IsNullOrEmpty(widgetContent))
                    {
                        mainpagePhotos = this.CurrentTemplate.pyGet<List<string>>("list", "mainpage_widget_photos", widgetContent);
                        foreach(string mainpagePhoto in mainpagePhotos)
                        {
                            string url = mainpagePhoto;
                            string mainpagePhotoExtName = Path.getExtName(url).ToLower();
                            if (mainpagePhotoExtName == ".jpg" || mainpagePhotoExtName == ".gif" || mainpagePhotoExtName == ".png" || mainpagePhotoExtName == ".jpeg")
                            {
                                if (url.StartsWith("//")) url = "https:" + url;
                                if (ht.Contains(url))
                                {
                                    continue;
                                }
                                ht.Add(url, "");
                                string id = index.ToString();
                                album.AddPhoto(Core.Item.createPhoto(album, id, index, url, _("album.taobao.custom.text", "自定义") + widgetIndex.ToString()));
                                index++;
                            }
                            // widgetIndex restarts per widget and counts every non-repeated entry,
                            // images or not. For entries a.jpg, b.txt, a.jpg, c.png the labels end
                            // in 1 and 3, since b.txt moves the counter and the repeated a.jpg
                            // skips it through continue.
                            widgetIndex++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renames an item by group before adding it. With AppendFolder on, items keep their index
        /// (SKU items their name) and go into a group folder; with it off they get a flat name: the
        /// main label, "SKU_" plus the name, or the description label. Description items whose url
        /// starts with the taobaocdn prefix or with "t.cn" are not added. Any other group name
        /// leaves both Name and GroupName empty.
        /// </summary>
        protected override void add_to_set(Obremex.Download.Core.Set set, Obremex.Download.Core.Item item, string groupName)
        {
            bool appendFolder = Global.config.getBoolValue("Alibaba.Taobao.AppendFolder", false);
            string newName = "", newGroupName = "";
            string origName = item.Index.ToString();
            if (groupName == "MainPhoto")
            {
                newName = appendFolder ? origName : _("album.taobao.mainphoto.text", "主图");
                newGroupName = appendFolder ? _("album.taobao.mainphoto.text", "主图") : "";
            }
            else if (groupName == "SKU")
            {
                newName = appendFolder ? item.Name : "SKU_" + item.Name;
                newGroupName = appendFolder ? "SKU" : "";
            }
            else if (groupName == "DescPhoto")
            {
                newName = appendFolder ? origName : _("album.taobao.descphoto.text", "描述图");
                newGroupName = appendFolder ? _("album.taobao.descphoto.text", "描述图") : "";
                if (item.Url.StartsWith("http://tu.taobaocdn.com/")) return;
                if (item.Url.StartsWith("t.cn")) return;
            }
            item.Name = newName;
            item.GroupName = newGroupName;
            set.AddPhoto(item);
        }
        /// <summary>
        /// 采集主图
        /// </summary>
        /// <param name="content"></param>
        private void _detach_main_photo(Obremex.Download.Core.Set album, string content)
        {
            // With AppendFolder "1", each photo is named by its index inside the main-photo group;
            // otherwise every photo gets the same main label and no group. An extension longer
            // than 10 characters falls back to ".jpg".
            List<string> photos = this.CurrentTemplate.pyGet<List<string>>("basic", "main_photos", content);
            int index = 1;
            string extname = "";
            
            foreach (string photo in photos)
            {
                string purl = photo;
                if(purl.StartsWith("//"))
                {
                    purl = "https:" + purl;
                }
                string pid = index.ToString();
                extname = Path.getExtName(purl);
                if(extname.Length>10)
                {
                    extname = ".jpg";
                }
                string fname = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? pid : _("album.taobao.mainphoto.text", "主图");
                string groupName = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? _("album.taobao.mainphoto.text", "主图") : "";                
                album.AddPhoto(Core.Item.createPhoto(album, pid, index, purl, fname, extname, "", null, "", groupName));
                index++;
            }
        }
        /// <summary>
        /// 采集SKU图
        /// </summary>
        /// <param name="content"></param>
        private void _detach_sku_photo(Obremex.Download.Core.Set album, string content)
        {
            // With AppendFolder "1", photos are named by their SKU name in group "SKU"; otherwise
            // names are flat, e.g. the third entry named Red gives "SKU3_Red". Urls are used
            // exactly as the template returns them.
            List<FileEntity> photos = this.CurrentTemplate.pyGet<List<FileEntity>>("basic", "sku_photos", content);
            int index = 1;
            string global_prefix = "SKU";
            foreach (FileEntity photo in photos)
            {
                string name = photo.Name;
                string url = photo.Url;
                string id = index.ToString();
                string fname = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? name : global_prefix + index.ToString() + "_" + name;
                string groupName = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? global_prefix : "";                
                album.AddPhoto(Core.Item.createPhoto(album, id, index, url, fname, "", "", null, "", groupName));
                index++;
            }
        }
        /// <summary>
        /// 采集描述图
        /// </summary>
        /// <param name="content"></param>
        private void _detach_description_photo(Obremex.Download.Core.Set album, string content)
        {            
            // Skips the taobaocdn prefix and fixes protocol-relative urls. Unless a url contains
            // "t.cn", it is cut back to the first "http" through an image or swf extension, so a
            // path ending "a.jpg_.webp" ends at ".jpg". Values with no such match are skipped, and
            // repeats of the final url are dropped.
            bool isAutoGroup = Global.config.getBoolValue("Alibaba.Taobao.IsAutoJoinDesc", false);
            List<string> photos = this.CurrentTemplate.pyGet<List<string>>("vip", "desc_photos", content);
            Hashtable ht = new Hashtable();
            int index = 1;
            foreach (string photo in photos)
            {
                string purl = photo;
                if(purl.StartsWith("http://tu.taobaocdn.com/"))
                {
                    continue;
                }
                if(purl.StartsWith("//"))
                {
                    purl = "https:" + purl;
                }
                if(!purl.Contains("t.cn"))
                {
                    purl = RegexHelper.MatchOnceMultiLine(purl, @"http.*?\.(gif|jpg|png|jpeg|swf)");
                }
                if (string.IsNullOrEmpty(purl))
                {
                    continue;
                }
                if (ht.Contains(purl))
                {
                    continue;
                }
                ht.Add(purl, "");
                //根据目前的情况，描述内容中的图片可能是主图，SKU图，按原序号命名
                string pid = index.ToString();
                string fname = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? pid : _("album.taobao.descphoto.text", "描述");
                string groupName = Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? _("album.taobao.descphoto.text", "描述") : "";
                Obremex.Download.Core.Item photo_entity = Core.Item.createPhoto(album, pid, index, purl, fname, "", "", null, "", groupName);
                if (isAutoGroup)
                {
                    photo_entity.AutoJoinGroup = "desc";
                }
                album.AddPhoto(photo_entity);
                index++;
            }
            // Description videos are read only when the video setting is exactly "1"; each video's
            // id is taken before the counter moves, so the first gets id "1" and index 2.
            index = 1;
            string options5 = Global.config.getValue("Alibaba.Taobao.Download.Video");
            if(options5 == "1")
            {            
                photos = this.CurrentTemplate.pyGet<List<string>>("vip", "desc_videos", content);
                index = 1;
                foreach (string photo in photos)
                {                
                    string pid = index.ToString();
                    index++;
                    album.AddPhoto(Core.Item.createPhoto(album, pid, index, photo, _("album.taobao.descvideo.text", "描述视频")));                    
                }
            }
        }
        /// <summary>
        /// Setting both switches to "0" skips the request. Missing values are not "0", so the
        /// request is still made, but each section is collected only when its switch is exactly
        /// "1". The top and bottom sections are cut from the same unescaped reply and read with the
        /// same fetch_photos rule.
        /// </summary>
        private void _detach_fetch_photo(Obremex.Download.Core.Set album, string url)
        {
            string options1 = Global.config.getValue("Alibaba.Taobao.Download.Description.Top");
            string options2 = Global.config.getValue("Alibaba.Taobao.Download.Description.Bottom");
            if (options1 == "0" && options2 == "0")
            {
                return;
            }
            string content = webRequest.getStringData(url, cc, CurrentTemplate.CharSet, 2, true);
            if (string.IsNullOrEmpty(content)) return;
            // Unescapes JSON slashes, quotes and "&amp;" so the template patterns match.
            content = content.Replace("\\/", "/");
            content = content.Replace("\\\"", "\"");
            content = content.Replace("&amp;", "&");
            if (options1 == "1")
            {
                //采集描述顶图
                string contentDescTop = this.CurrentTemplate.pyGet<string>("vip", "fetch_content_top", content);
                if(!string.IsNullOrEmpty(contentDescTop))
                {
                    int index = 1;
                    List<string> photos = this.CurrentTemplate.pyGet<List<string>>("vip", "fetch_photos", contentDescTop);
                    foreach (string photo in photos)
                    {
                        string purl = photo;
                        if(purl.StartsWith("//"))
                        {
                            purl = "https:" + purl;
                        }
                        string pid = index.ToString();
                        album.AddPhoto(Core.Item.createPhoto(album, pid, index, purl, _("album.taobao.desctopphoto.text", "描述顶图")));
                        index++;
                    }
                    string options5 = Global.config.getValue("Alibaba.Taobao.Download.Video");
                    if (options5 == "1")
                    {
                        // As with description videos, the counter moves first, so the first top
                        // video gets id "1", index 2 and label suffix "2".
                        int video_index = 1;
                        List<string> videos = this.CurrentTemplate.pyGet<List<string>>("vip", "fetch_videos", contentDescTop);
                        foreach (string video in videos)
                        {
                            string pid = video_index.ToString();
                            video_index++;
                            album.AddPhoto(Core.Item.createPhoto(album, pid, video_index, video, _("album.taobao.desctopvideo.text","描述顶图视频") + video_index.ToString()));
                        }
                    }
                }
            }
            if (options2 == "1")
            {
                //采集描述底图
                string contentDescBottom = this.CurrentTemplate.pyGet<string>("vip", "fetch_content_bottom", content);
                if (!string.IsNullOrEmpty(contentDescBottom))
                {                    
                    int index = 1;
                    List<string> photos = this.CurrentTemplate.pyGet<List<string>>("vip", "fetch_photos", contentDescBottom);
                    foreach (string photo in photos)
                    {
                        string purl = photo;
                        // Bottom photos skip empty urls, so their numbering counts only photos
                        // actually added.
                        if(!string.IsNullOrEmpty(purl))
                        {
                            if (purl.StartsWith("//"))
                            {
                                purl = "https:" + purl;
                            }
                            string pid = index.ToString();
                            album.AddPhoto(Core.Item.createPhoto(album, pid, index, purl, _("album.taobao.descbottomphoto.text", "描述底图")));
                            index++;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Builds a cloud video play url from uid and vid and returns the redirect target, if
        /// GetMovedUrl gives one, as a list of at most one entry.
        /// </summary>
        private List<string> _get_video_url_180706(string vid, string uid)
        {
            List<string> results = new List<string>();
            string url = string.Format("http://cloud.video.taobao.com/play/u/{0}/p/1/e/6/t/1/{1}.mp4", uid, vid);
            string movedUrl = webRequest.GetMovedUrl(url, cc);
            if(!string.IsNullOrEmpty(movedUrl))
            {
                results.Add(movedUrl);
            }
            return results;
        }
        /// <summary>
        /// 获取视频地址
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        private List<string> _get_video_url(string vid, string uid)
        {
            // Queries the video info service and parses each <video> block for type, url and
            // length, building each block's output in the shared results list, which is cleared
            // per block. An "ld" block returns at once; otherwise the sd, hd and ud lists win in
            // that order, and if all are empty the last block's results come back. An empty vid or
            // uid returns an empty list with no request.
            List<string> results = new List<string>();
            if (string.IsNullOrEmpty(vid)) return results;
            if (string.IsNullOrEmpty(uid)) return results;
            string newUrl = string.Format("https://cloud.video.taobao.com/videoapi/info.php?vid={0}&uid={1}", vid, uid);
            string content = webRequest.getStringData(newUrl, cc, CurrentTemplate.CharSet, 2, true);
            MatchCollection mcs = RegexHelper.Match(content, @"<video>.*?</video>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<string> ldResults = new List<string>();
            List<string> sdResults = new List<string>();
            List<string> hdResults = new List<string>();
            List<string> udResults = new List<string>();
            foreach (Match m in mcs)
            {
                results.Clear();
                string videoXml = m.Value;
                string type = RegexHelper.MatchOnceMultiLine(videoXml, @"(?<=<type>).*?(?=<)");
                string videoUrl = RegexHelper.MatchOnceMultiLine(videoXml, @"(?<=<video_url>).*?(?=<)");
                string length = RegexHelper.MatchOnceMultiLine(videoXml, @"(?<=<length>).*?(?=<)");
                string realUrl = "";
                // The chunk size is 20 MiB minus one byte, 20971519. A length of 50000000 gives
                // times = 50000000 / 20971519 + 1 = 3, but the loop breaks after its first pass,
                // so only the range start_0/end_20971519 is added.
                long unitcomsize = 20 * 1024 * 1024 - 1;
                long videolength = 0;
                long.TryParse(length, out videolength);
                if (videolength > unitcomsize)
                {
                    long times = videolength / unitcomsize + 1;
                    for (long i = 1; i <= times; i++)
                    {
                        long start = (i - 1) * unitcomsize;
                        long end = Math.Min(start + unitcomsize, videolength - 1);
                        realUrl = string.Format("{0}/start_{1}/end_{2}/1.flv", videoUrl, start, end);
                        results.Add(realUrl);
                        break;
                    }
                }
                else
                {
                    string extname = Path.getExtName(videoUrl);
                    string fullfilename = CommonLib.Net.Uri.getFullFilename(videoUrl);
                    // Shorter .flv videos get one range from 0 to the full length. For .m3u8 the
                    // playlist is fetched, and each segment name following an #EXTINF line
                    // replaces the file name in the playlist url. Other extensions add nothing.
                    if (extname == ".flv")
                    {
                        realUrl = string.Format("{0}/start_{1}/end_{2}/1.flv", videoUrl, 0, videolength);
                        results.Add(realUrl);
                    }
                    else if (extname == ".m3u8")
                    {
                        string sdContent = webRequest.getStringData(videoUrl, cc, "utf-8", 2, true);
                        MatchCollection m2cs = RegexHelper.Match(sdContent, @"(?<=#EXTINF:.*?,\s+).*?.ts", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        foreach (Match m2 in m2cs)
                        {
                            results.Add(videoUrl.Replace(fullfilename, m2.Value));
                        }
                    }
                }
                if (type == "ld")
                {
                    ldResults.AddRange(results);
                    return results;
                }
                if (type == "sd") sdResults.AddRange(results);
                if (type == "hd") hdResults.AddRange(results);
                if (type == "ud") udResults.AddRange(results);
            }
            if (sdResults.Count > 0) return sdResults;
            if (hdResults.Count > 0) return hdResults;
            if (udResults.Count > 0) return udResults;
            return results;
        }

        /// <summary>
        /// Returns name1 when AppendFolder is "1" and name2 otherwise. get_mobile_folder gives
        /// "folder\name" in that case and the bare folder otherwise, e.g. ("M", "Sku") gives
        /// "M\Sku".
        /// </summary>
        private string get_mobile_name(string name1, string name2)
        {
            return Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? name1 : name2;
        }
        private string get_mobile_folder(string folder, string name)
        {
            return Global.config.getValue("Alibaba.Taobao.AppendFolder") == "1" ? folder + @"\" + name : folder;
        }
        /// <summary>
        /// 采集手机图
        /// 手机端：
        /// 主图，SKU图，描述内容中的图片，视频
        /// </summary>
        /// <param name="content"></param>
        private void _detach_mobile_photo(Set set, string content)
        {
            // Needs ItemId, set earlier by detach_items, since every mobile request url is built
            // from it. Tmall uses one gbk page for both item data and description; Taobao fetches
            // a utf-8 mobile page and a separate description page. Groups are added in turn: main,
            // one main video, SKU, description, custom, dapei and shenbi video, each under the
            // folder path from get_mobile_folder.
            int index = 1;
            string mobile_url = "";
            string content_1 = "";
            string content_taobao_desc = "";
            bool istmall = set.Url.Contains("tmall");
            // http://hws.m.taobao.com/cache/mtop.wdetail.getItemDescx/4.1/?data={"item_num_id":"45777488322"}
            mobile_url = this.CurrentTemplate.pyGet<string>("mobile", "mobile_url", ItemId, istmall);//外部参数
            // Tmall is decided by "tmall" anywhere in the set url, and the flag also selects the
            // mobile_url, main_photos and desc_photos rules.
            if (istmall)
            {
                content_1 = webRequest.getStringData(mobile_url, cc, "gbk", 2, true);//缓存的当前页
                content_taobao_desc = content_1;
            }
            else
            {
                content_1 = webRequest.getStringData(mobile_url, cc, "utf-8", 2, true);//缓存的当前页
                string taobao_desc_url = this.CurrentTemplate.pyGet<string>("mobile", "taobao_desc_url", ItemId);
                content_taobao_desc = webRequest.getStringData(taobao_desc_url, cc, "utf-8", 2, true);//缓存的当前页
            }
            
            List<string> main_photos = this.CurrentTemplate.pyGet<List<string>>("mobile", "main_photos", content_1, istmall);
            foreach (string photoUrl in main_photos)
            {
                string purl = photoUrl;
                String pid = index.ToString();
                string fname = get_mobile_name(pid, _("album.taobao.mainphoto.text", "主图"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.mainphoto.text", "主图"));
                set.AddPhoto(Core.Item.createPhoto(set, pid, index, purl, fname, "", "", null, "", newName));
                index++;
            }
            string main_video = this.CurrentTemplate.pyGet<string>("mobile", "main_video", content_1);
            //只下载一个视频
            index = 1;
            if (!string.IsNullOrEmpty(main_video))
            {
                // The digits directly before ".mp4" become the id, e.g. a url ending "/123456.mp4"
                // gives "123456"; without such digits the id is empty.
                string vedioId = RegexHelper.MatchOnceMultiLine(main_video, @"\d+(?=.mp4)");
                string fileName = get_mobile_name(vedioId, _("album.taobao.video.text","视频"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.video.text", "视频"));
                set.AddPhoto(Core.Item.createPhoto(set, vedioId, index, main_video, fileName,"","",null,"",newName));
                index++;
            }
            List<FileEntity> skus = this.CurrentTemplate.pyGet<List<FileEntity>>("mobile", "sku_photos", content_1);
            index = 1;
            foreach (FileEntity sku in skus)
            {
                string skuName = sku.Name;
                string skuUrl = sku.Url;
                string skuId = sku.Id;
                // SKU entries with no url are skipped; the id comes from the entry, not from the
                // counter.
                if (string.IsNullOrEmpty(skuUrl))
                {
                    continue;
                }
                skuName = get_mobile_name(skuName, "Sku"+skuName);
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), "Sku");
                set.AddPhoto(Core.Item.createPhoto(set, skuId, index, skuUrl, skuName, "", "", null, "", newName));
                index++;
            }
            //desc_photos
            List<string> descContents = this.CurrentTemplate.pyGet<List<string>>("mobile", "desc_photos", content_taobao_desc, istmall);
            index = 1;
            foreach (string descContent in descContents)
            {
                string purl = descContent;
                // Only description photos get "https:" prepended in this method; the other groups
                // use their urls as returned.
                if(purl.StartsWith("//"))
                {
                    purl = "https:" + purl;
                }
                string pid = index.ToString();
                string fname = get_mobile_name(pid, _("album.taobao.descphoto.text", "描述图"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.descphoto.text", "描述图"));
                set.AddPhoto(Core.Item.createPhoto(set, pid, index, purl, fname, "", "", null, "", newName));
                index++;
            }
            //custom_photos
            List<string> customs = this.CurrentTemplate.pyGet<List<string>>("mobile", "custom_photos", content_1);
            index = 1;
            foreach (string custom in customs)
            {
                string custPhoto = custom;
                string pid = index.ToString();
                string fname = get_mobile_name(pid, _("album.taobao.customphoto.text", "自定义"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.customphoto.text", "自定义"));
                set.AddPhoto(Core.Item.createPhoto(set, pid, index, custPhoto, fname, "", "", null, "", newName));
                index++;
            }
            //dapei_photos
            List<string> dapeis = this.CurrentTemplate.pyGet<List<string>>("mobile", "dapei_photos", content_1);
            index = 1;
            foreach (string dapei in dapeis)
            {
                string dapeiPhoto = dapei;
                string pid = index.ToString();
                string fname = get_mobile_name(pid, _("album.taobao.matchphoto.text", "搭配"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.matchphoto.text", "搭配"));
                set.AddPhoto(Core.Item.createPhoto(set, pid, index, dapeiPhoto, fname, "", "", null, "", newName));
                index++;
            }
            //神笔视频
            string taobao_mobile_shenbi_url = this.CurrentTemplate.pyGet<string>("mobile", "taobao_mobile_shenbi_url", ItemId);
            string shenbiContent = webRequest.getStringData(taobao_mobile_shenbi_url, cc, "utf-8", 2, true);//缓存的当前页
            // The shenbi reply has escaped quotes undone before its video rule runs. Its index is
            // not reset, so after three dapei photos the video gets index 4.
            shenbiContent = shenbiContent.Replace("\\\"", "\"");
            string shenbiVideoUrl = this.CurrentTemplate.pyGet<string>("mobile", "shenbi_video_url", shenbiContent);
            if (!string.IsNullOrEmpty(shenbiVideoUrl))
            {
                string vedioId = RegexHelper.MatchOnceMultiLine(shenbiVideoUrl, @"\d+(?=.mp4)");
                string fileName = get_mobile_name(vedioId, _("album.taobao.video.text","视频"));
                string newName = get_mobile_folder(_("album.taobao.mobile.text", "手机端"), _("album.taobao.video.text", "视频"));
                set.AddPhoto(Core.Item.createPhoto(set, vedioId, index, shenbiVideoUrl, fileName, "", "", null, "", newName));
                index++;
            }
        }
        #endregion
    }
}
