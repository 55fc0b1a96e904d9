/*
 * Scrapes one product page through an embedded browser and turns it into a download set of main
 * images, SKU images, description images and an optional main video. detach_tasks queues a single
 * Set for the start URL and asks the browser to load it. browser_callback is then given each
 * response and keeps the first qualifying product payload in main_content and, only after that,
 * the first qualifying description payload in desc_content. It returns true once both are held.
 * detach_items parses the two stored strings with regex patterns, choosing between two page
 * layouts, and every item it adds passes through file_name for conversion and naming settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;

using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;

using Obremex.Download.Core;

namespace Obremex.Download.Album
{
    /// <summary>
    /// Holds the product payload and description payload that browser_callback captures and
    /// detach_items later parses. In the shown code each field is only written while it is still
    /// empty.
    /// </summary>
    public class AliexpressSite : csharpSite
    {
        /// <summary>
        /// 主体内容
        /// </summary>
        private string main_content = "";
        /// <summary>
        /// 描述内容
        /// </summary>
        private string desc_content = "";
        #region 插件基本功能函数
        public AliexpressSite()
        {

        }
        /// <summary>
        /// A new instance starts with both captured payloads empty.
        /// </summary>
        public AliexpressSite createInstance()
        {
            return new AliexpressSite();
        }
        /// <summary>
        /// 探测任务列表
        /// </summary>
        public override bool detach_tasks()
        {
            //让用户输入的url的域名替换为.COM
            string url = StartUrl.Replace("aliexpress.ru", "aliexpress.com");
            // Sets the template-level downloader to TLS 1.2 before the page is requested, so later
            // image downloads through it use the same protocol.
            CurrentTemplate.piwrDownload.SecurityProtocol = CommonLib.Net.FW2SecurityProtocol.Tls12;
            CurrentTemplate.piwrDownload.IsUseFramework45Tls12 = true;
            Type = "item";

            // The set starts with an empty name. detach_items later fills it from the product
            // title or item id through GenerateName.
            Set set = new Set();
            set.Name = "";
            set.Url = url;
            SelectedSets.Add(set);

            // The page is loaded by a browser rather than fetched directly. The product data is
            // picked out of its responses in browser_callback.
            return request_data_by_browser(url);
        }
        /// <summary>
        /// 浏览器接收到返回的数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool browser_callback(string url, byte[] data)
        {
            Global.logs.AddDebug(url);
            // Every response body is decoded as UTF-8, whatever charset the response declares.
            Encoding cpde = Encoding.GetEncoding("utf-8");

            // The description is only looked for after main_content is set, so a description
            // response that arrives before the product payload is ignored.
            if (string.IsNullOrEmpty(main_content))
            {
                // Two endpoint shapes are accepted for the product payload. The body must also
                // contain a marker (productId or tradeComponent), so responses from the same
                // endpoint that lack product data are skipped.
                if (url.Contains("mtop.aliexpress.pdp.pc.query"))
                {
                    string temp = cpde.GetString(data);
                    if (temp.Contains("productId"))
                    {
                        main_content = cpde.GetString(data);
                    }
                }
                else if (url.Contains("mtop.aliexpress.itemdetail.pc.asyncpcdetail"))
                {
                    string temp = cpde.GetString(data);
                    if (temp.Contains("tradeComponent"))
                    {
                        main_content = cpde.GetString(data);
                    }
                }
            }
            else if (string.IsNullOrEmpty(desc_content))
            {
                if (url.Contains("/description/"))
                {
                    string temp = cpde.GetString(data);
                    // A description response is kept only if it contains the `"date":"` marker.
                    if (temp.Contains("\"date\":\""))
                    {
                        desc_content = cpde.GetString(data);
                    }
                }
            }

            // Returns false until both payloads are captured; for example, a stored product
            // payload with no description yet still returns false.
            return !string.IsNullOrEmpty(main_content) && !string.IsNullOrEmpty(desc_content);
        }
        /// <summary>
        /// 获取单个任务的图片列表
        /// </summary>
        /// <param name="set"></param>
        public override void detach_items(Set set)
        {
            string main_content = this.main_content;
            // The id is the digits after `"itemId":` up to the next comma; for example,
            // `"itemId":123456,` gives "123456".
            set.Id = RegexHelper.MatchOnceMultiLine(main_content, "(?<=\"itemId\":)\\d+(?=,)");
            // Picks the layout by checking whether the stored body text mentions the pdp query
            // endpoint name.
            bool is_page_v1 = main_content.Contains("mtop.aliexpress.pdp.pc.query");


            // Settings keys are prefixed with the template Number. When enabled, the site Name
            // becomes the store name; in the v1 layout it must appear after storeHeaderResult.
            bool IsSaveShopFolder = Global.config.getBoolValue(CurrentTemplate.Number + ".IsSaveShopFolder", false);
            if (IsSaveShopFolder)
            {
                if (is_page_v1)
                {
                    Name = RegexHelper.MatchOnceMultiLine(main_content, "(?<=storeHeaderResult.*?\"storeName\":\").*?(?=\")");
                }
                else
                {
                    Name = RegexHelper.MatchOnceMultiLine(main_content, "(?<=\"storeName\":\").*?(?=\")");
                }
                
            }

            // Only the value "MaterialCode" changes behaviour, naming the set by its item id. An
            // empty setting becomes "Product", and any other value names the set by the product
            // title.
            string AsFolderName = Global.config.getValue(CurrentTemplate.Number + ".AsFolderName");
            if (string.IsNullOrEmpty(AsFolderName)) AsFolderName = "Product";

            if(AsFolderName == "MaterialCode")
            {
                set.Name = set.Id;
            }
            else
            {
                string name = "";
                // In both layouts the title is the text after `"subject":"` up to the next quote.
                if (is_page_v1)
                {
                    name = RegexHelper.MatchOnceMultiLine(main_content, "(?<=\"subject\":\").*?(?=\")");
                }
                else
                {
                    name = RegexHelper.MatchOnceMultiLine(main_content, "(?<=\"subject\":\").*?(?=\")");
                }
                // Falls back to the text inside the first h1 element. If that also fails, the set
                // name ends up as an empty string.
                if (string.IsNullOrEmpty(name))
                {
                    string temp_h1_string = RegexHelper.MatchOnceMultiLine(main_content, "<h1.*?/h1>");
                    name = RegexHelper.MatchOnceMultiLine(temp_h1_string, "(?<=>).*?(?=<)");
                }
                set.Name = name.Trim();
            }            
            set.GenerateName(set.Name);

            bool is_IsDownloadMain = Global.config.getBoolValue(CurrentTemplate.Number + ".IsDownloadMain", true);
            bool is_IsDownloadSku
 = Global.config.getBoolValue(CurrentTemplate.Number + ".IsDownloadSku", true);
            bool is_IsDownloadDescription = Global.config.getBoolValue(CurrentTemplate.Number + ".IsDownloadDescription", true);
            bool is_IsDownloadSkuRelate = Global.config.getBoolValue(CurrentTemplate.Number + ".IsDownloadSkuRelate", true);
            bool is_IsDownloadMainVideo = Global.config.getBoolValue(CurrentTemplate.Number + ".IsDownloadMainVideo", true);

            // Each section resets index to 1, so numbering restarts in every folder.
            int index = 1;
            //l 主图
            #region "l 主图"
            if (is_IsDownloadMain)
            {
                
                string folder_name = "主图";
                bool IsExcludeFirst = Global.config.getBoolValue(CurrentTemplate.Number + ".IsExcludeFirst", false); 

                List<string> match_urls = new List<string>();

                // Collects the bodies of every imagePathList or propertyImages JSON array and
                // takes each quoted http URL inside them. The HTML thumbnail list is used only
                // when no such array exists.
                List<string> list_imagePathList = RegexHelper.MatchStringSingleLine(main_content, "(?<=\"((imagePathList)|(propertyImages))\":\\[).*?(?=])");
                if (list_imagePathList.Count == 0)
                {
                    //20181025不可用，20210311可用
                    string pana_image_thumb_list = RegexHelper.MatchOnceSingleLine(main_content, "(?<=image-thumb-list).*?(?=</ul>)");

                    // In the HTML fallback, paths ending in .jpg, .png or .gif are taken only when
                    // an underscore follows, which cuts off the size suffix.
                    match_urls = RegexHelper.MatchStringSingleLine(pana_image_thumb_list, "(?<=src=\")(.*?).jpg(?=_)|(http:|/|\\.|\\|(?is)(?<=href=(['\"\"])?)|(?is)(?<=src=(['\"\"])?))([\\w|\\d|\\.|/|\\?|\\-|\\|_|!]+)\\.(jpg|png|gif)(?=_)");
                }
                else
                {
                    foreach (string x in list_imagePathList)
                    {
                        match_urls.AddRange(RegexHelper.MatchStringSingleLine(x, "(?<=\")http.*?(?=\")"));
                    }
                }

                index = 1;

                foreach (string x in match_urls)
                {                
                    // Empty matches are skipped without using up a number.
                    if(string.IsNullOrEmpty(x))
                    {
                        continue;
                    }   

                    string s_index = index.ToString();
                    string extName = CommonLib.IO.Path.getExtName(x);
                    // The first image is dropped without advancing index, so the next image takes
                    // number 1. With URLs a, b and c, a is skipped, b becomes 1 and c becomes 2.
                    if (IsExcludeFirst && index == 1)
                    {
                        IsExcludeFirst = false;//排除一次后恢复默认值
                        continue;
                    }

                    // Main images pass the fixed label 主图 in the position where the SKU branches
                    // pass the SKU title.
                    Item photo = Item.createPhoto(set, s_index, index, x, folder_name, extName);
                    file_name(photo);
                    set.AddPhoto(photo);
                    index++;
                }
            }
            #endregion
            //SKU
            #region "SKU"
            if (is_IsDownloadSku)
            {
                index = 1;

                // The first SKU source is the JSON span from productSKUPropertyList to
                // skuPriceList.
                string pana_sku_attr_list = RegexHelper.MatchOnceSingleLine(main_content, "productSKUPropertyList.*?skuPriceList");

                //2021年4月14日 页面又恢复
                if (string.IsNullOrEmpty(pana_sku_attr_list))
                {
                    //半截的图片，不是完整的，列表排在末尾
                    var list_temp = RegexHelper.MatchStringSingleLine(main_content, "\"skuPropertyValues\":\\[.*?}]");
                    // Uses the first skuPropertyValues array that contains a .jpg or .webp. If
                    // none does, the loop leaves the last array in place.
                    foreach(string x in list_temp)
                    {
                        pana_sku_attr_list = x;
                        if (pana_sku_attr_list.Contains(".jpg"))
                        {
                            break;
                        }
                        if (pana_sku_attr_list.Contains(".webp"))
                        {
                            break;
                        }
                    }
                }
                // The last fallback parses li elements of the HTML sku-attr-list block, which is
                // used only when neither JSON source matched.
                if (string.IsNullOrEmpty(pana_sku_attr_list))
                {
                    pana_sku_attr_list = RegexHelper.MatchOnceSingleLine(main_content, "(?<=class=\"sku-attr-list).*?(?=</dd>)");
                    List<string> match_li_single_matches = RegexHelper.MatchStringSingleLine(pana_sku_attr_list, "(?<=<li).*?(?=</li>)");
                    foreach (string x in match_li_single_matches)
                    {
                        // The image path is cut before the underscore size suffix. An li without
                        // an image is skipped and does not consume a number.
                        string src = RegexHelper.MatchOnceMultiLine(x, "(?<=src=\")(.*?).(jpg|jpeg|png|gif|webp)(?=_)|(http:|/|\\.|\\|(?is)(?<=href=(['\"\"])?)|(?is)(?<=src=(['\"\"])?))([\\w|\\d|\\.|/|\\?|\\-|\\|_|!]+)\\.(jpg|jpeg|png|gif|webp)(?=_)");
                        if (string.IsNullOrEmpty(src))
                        {
                            continue;
                        }
                        string folder_name = index.ToString();
                        string title = RegexHelper.MatchOnceMultiLine(x, "(?<=title=\").*?(?=\")");
                        string extName = CommonLib.IO.Path.getExtName(src);
                        Item photo = Item.createPhoto(set, folder_name, index, src, title, extName);
                        file_name(photo);
                        set.AddPhoto(photo);
                        index++;
                    }
                }
                else
                {
                    // Each `{"...}` span up to its first closing brace is treated as one SKU
                    // value. It supplies the image from skuPropertyImagePath and the title from
                    // propertyValueDisplayName.
                    var li_matchs = RegexHelper.MatchStringSingleLine(pana_sku_attr_list, "{\".*?}");
                    foreach (string x in li_matchs)
                    {
                       
                        string src = RegexHelper.MatchOnceMultiLine(x, "(?<=skuPropertyImagePath\":\").*?\\.((jpg|jpeg|png|gif|webp))");
                        if (string.IsNullOrEmpty(src))
                        {
                            continue;
                        }
                        // In the SKU branches the index number is passed where main images pass a
                        // fixed label, and the SKU title is passed where they pass 主图.
                        string folder_name = index.ToString();
                        string title = RegexHelper.MatchOnceMultiLine(x, "(?<=propertyValueDisplayName\":\").*?(?=\")");
                        string extName = CommonLib.IO.Path.getExtName(src);
                        Item photo = Item.createPhoto(set, folder_name, index, src, title, extName);
                        file_name(photo);
                        set.AddPhoto(photo);
                        index++;
                    }
                }
            }
            #endregion
            //Desc
            #region "Desc
            if (is_IsDownloadDescription)
            {
                string folder_name = "描述图";
                index = 1;

                
                // Description images come only from desc_content, never from the product payload.
                List<string> match_imgs = RegexHelper.MatchStringSingleLine(desc_content, "<img.*?>");//此处用.*?（模糊匹配）原因是可能存在 PAC src
                foreach (string x in match_imgs)
                {
                    // Accepts src values in single or double quotes. Tags without a src are
                    // skipped.
                    string src = RegexHelper.MatchOnceMultiLine(x, "(?<=src=('|\")).*?(?=('|\"))");
                    if (string.IsNullOrEmpty(src))
                    {
                        continue;
                    }
                    string s_index = index.ToString();
                    string extName = CommonLib.IO.Path.getExtName(src);
                    Item photo = Item.createPhoto(set, s_index, index, src, folder_name, extName);
                    file_name(photo);
                    set.AddPhoto(photo);
                    index++;
                }
            }
            #endregion
            //main video
            #region "main video"
            if (is_IsDownloadMainVideo)
            {
                // 主图视频下载
                string folder_name = "主图视频";
                string extName = ".mp4";


                // The uploader id and video id come either from data attributes or from JSON
                // fields, and the play URL is built from both.
                string userId = RegexHelper.MatchOnceMultiLine(main_content, "(?<=data-uid=\").*?(?=\")|(?<=videoUid\":\")\\d+");
                string videoid = RegexHelper.MatchOnceMultiLine(main_content, "(?<=data-vid=\").*?(?=\")|(?<=videoId\":)\\d+");
                string src = $"https://video.aliexpress-media.com/play/u/ae_sg_item/{userId}/p/1/e/6/t/10301/{videoid}.mp4";
                // An unmatched video id leaves an empty string of length 0, so no video item is
                // added. Ids shorter than 3 characters are also skipped. index here carries the
                // value left by the preceding section.
                if (videoid.Length >= 3)
                {
                    Item photo = Item.createPhoto(set, videoid, index, src, folder_name, extName);
                    file_name(photo);
                    set.AddPhoto(photo);
                }
            }
            #endregion
        }
        /// <summary>
        /// Applies the shared output settings to one item and sets auto extension naming on the
        /// template downloader each time it is called.
        /// </summary>
        private void file_name(Item item)
        {
            CurrentTemplate.piwrDownload.IsAutoExtName = true;
            // This key has no template prefix, so webp-to-jpg conversion is one setting for all
            // templates.
            bool IsJpgOn = Global.config.getBoolValue("Webp2Jpg", true);

            if (IsJpgOn)
            {                
                item.FormatConvert = "webp2jpg";                
            }

            // The default scheme appends the index to the item name and clears the id; for
            // example, Name "Red" with Index 3 becomes "Red3".
            var FileNameType = Global.config.getStringValue(CurrentTemplate.Number + ".FileNameType", "FilenameSubclassIndex");
            if (FileNameType == "FilenameSubclassIndex")
            {
                item.Name = item.Name + item.Index;
                item.Id = "";
            }
        }
        #endregion

        
    }
}
