/*
 * Downloads stock-photo search results for a comma-separated list of keywords. init reads the page
 * limit from configuration, writing 100 when it is absent, and keeps the raw input. detach_tasks
 * turns each non-empty keyword into its own Set. detach_items then walks result pages from 1 up to
 * the limit, calling createPhotos for each page. createPhotos fetches the page, unwraps a callback
 * wrapper when the body is not bare JSON, picks out the photo array through the template's rule
 * set, and asks a download endpoint for each photo's file address before adding an item.
 */
namespace Obremex.Download.Album.Searcher
{
    using System;
    using Obremex.CommonLib.Util;
    using Obremex.Download.Core;
    using Obremex.Download.Engine;
    using Obremex.CommonLib.Net;
    using Obremex.CommonLib.App;
    using Obremex.CommonLib.IO;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class QuanJingSearchSite : Site
    {
        public QuanJingSearchSite()
        {
            this.CurrentTemplate = new QuanJingSearchTemplate();
        }

        /// <summary>
        /// Reads the Keyword attribute, which is empty when the key is absent.
        /// </summary>
        public string Keyword
        {
            get
            {
                if (this.Attributes.Contains("Keyword"))
                {
                    return this.Attributes["Keyword"].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Any input is accepted; keywords are split only later, in detach_tasks.
        /// </summary>
        public override string check_input(string args)
        {
            return "ok";
        }

        public override bool init(string args)
        {
            // On first use the default limit is written back to configuration; a non-numeric
            // stored value makes int.Parse throw.
            string maxCount = Global.config.getValue("QuanJingSearch.SpiderMaxCount");
            if (string.IsNullOrEmpty(maxCount))
            {
                maxCount = "100";
                Global.config.setValue("QuanJingSearch.SpiderMaxCount", maxCount, true);
            }
            // The limit is copied into Attributes, where detach_items reads it back as
            // SpiderMaxCount.
            this.SetAttributeIntValue("SpiderMaxCount", int.Parse(maxCount));
            this.UserArgs = args;
            
            
            return true;
        }

        public override bool detach_tasks()
        {
            // For example, the input cat,,dog gives three parts and AlbumCount 3, but only two
            // Sets, indexed 1 and 2, because the empty part is skipped without advancing index.
            // Spaces are not trimmed.
            string[] keywords = this.UserArgs.Split(',');
            int index = 1;
            this.AlbumCount = keywords.Length;
            foreach (string keyword in keywords)
            {
                // A stop request ends the split early, leaving only the Sets queued so far.
                if (!GatherManager.Instance.EnableRun)
                {
                    break;
                }
                GatherManager.Instance.RunPause();
                if (string.IsNullOrEmpty(keyword))
                {
                    continue;
                }
                Set set = new Set();
                set.Name = keyword;
                // The keyword serves as both name and id, and the id later fills the next-page
                // format.
                set.Id = keyword;
                set.Index = index;
                this.SelectedSets.Add(set);
                index++;
            }
            return true;
        }

        public override void detach_items(Set set)
        {
            //build first page url
            string firstPageUrl = this.CurrentTemplate.pyGet<string>("basic", "first_page_url_format", set.Name);
            string filterUrl = Global.config.getStringValue("QuanJingSearch.Filter.Sharp", "");
            set.Parent = this;
            set.Status = SetStatus.CrawPhoto;
            set.GenerateName("全景图片搜索_" + set.Name);
            string firstUrl = string.Format(firstPageUrl, filterUrl);
            createPhotos(set, firstUrl);
            // The next-page format comes from a different section than the first-page one; {0}
            // takes the page number and {1} the filter.
            string nextPageUrl = this.CurrentTemplate.pyGet<string>("vip", "next_page_url_format", set.Id);
            // SpiderMaxCount limits page numbers, not photos. With 100, pages 2 through 100 are
            // requested after page 1, and an empty page does not end the loop; only a stop request
            // does.
            int? maxCount = this.GetAttributeIntValue("SpiderMaxCount");
            if (!maxCount.HasValue)
            {
                maxCount = 100;
            }
            for (long i = 2; i <= maxCount; i++)
            {
                if (!GatherManager.Instance.EnableRun)
                {
                    break;
                }
                GatherManager.Instance.RunPause();
                string newPageUrl = string.Format(nextPageUrl, i, filterUrl);
                createPhotos(set, newPageUrl);
                this.Delay();
            }
        }

        /// <summary>
        /// Three multi-character tokens are replaced by colon, dot and slash first. Then each
        /// character found in the first table is swapped for the character at the same position in
        /// the second table, and all other characters are kept.
        /// </summary>
        static string parseUrl(string objUrl)
        {
            objUrl = objUrl.Replace("_z2C$q", ":");
            objUrl = objUrl.Replace("_z&e3B", ".");
            objUrl = objUrl.Replace("AzdH3F", "/");
        
            string str1 = "wkv1ju2it3hs4g5rq6fp7eo8dn9cm0bla";
            string str2 = "abcdefghijklmnopqrstuvw1234567890";
            string str3 = "";
            // Each character is looked up once, so a swapped result is never swapped again.
            foreach (char chr in objUrl)
            {
                char chr2 = chr;
                int index = str1.IndexOf(chr);
                if (index >= 0)
                {
                    chr2 = str2[index];
                }
                str3 = str3 + chr2.ToString();
            }
            return str3;
           
        }



        /// <summary>
        /// Fetches one result page with redirects allowed and a search-page referer, and appends
        /// its photos to album. A parsing failure ends only this page.
        /// </summary>
        public void createPhotos(Set album, string url)
        {
            webRequest.IsAllowAutoRedirect = true;
            webRequest.Refer = "https://www.quanjing.com/search.aspx";
            string content = webRequest.getStringData(url, this.cc, this.CurrentTemplate.CharSet, 2, true);
            
            

            if (string.IsNullOrEmpty(content))
            {
                // An empty response logs the URL and skips the page.
                Log.OutputInfo(url);
                return;
            }
            try
            {
                // A body not starting with a brace is treated as a searchresult(...) callback, and
                // the text inside the parentheses is parsed.
                if(!content.StartsWith("{"))
                {
                    content = StringHelper.getBlockContent(content, @"(?<=searchresult\().*?(?=\))");
                }
               
                JObject result = JObject.Parse(content);
                
                
                if (result != null)
                {

                    // With no token, a Set already holding more than 10 photos gets nothing more
                    // from this page; the check runs once per page, so a single page can push the
                    // count past 10.
                    if (album.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token)) { return; }
                    // 匹配图片块
                    JArray photosNode = this.CurrentTemplate.RequestPhotos4Json("ppdownloader.pattern", result.ToString());
                    // The template's rule set picks the photo array from the re-serialized JSON;
                    // null means the page yields no photos.
                    if (photosNode != null)
                    {
                        for (int i = 0; i < photosNode.Count; i++)
                        {
                            JObject photoNode = photosNode[i] as JObject;
                            if (photoNode == null) continue;


                            // Each of pic_id, caption, imgurl, catalogid and imgCode must hold a
                            // non-empty string, or the photo is skipped; a numeric JSON value
                            // fails the string cast and is skipped as well.
                            JValue objValueNodePId = photoNode["pic_id"] as JValue;
                            if (objValueNodePId == null) continue;
                            string objValuePId = objValueNodePId.Value as string;
                            if (string.IsNullOrEmpty(objValuePId)) continue;


                            JValue objValueNodeTitle = photoNode["caption"] as JValue;
                            if (objValueNodeTitle == null) continue;
                            string objValueTitle = objValueNodeTitle.Value as string;
                            if (string.IsNullOrEmpty(objValueTitle)) continue;

                           
                            // HTML tags are stripped from the caption, which becomes the item
                            // title.
                            objValueTitle = HtmlHelper.removeHtmlCode(objValueTitle);
                            JValue objValueNodeJp = photoNode["imgurl"] as JValue;
                            if (objValueNodeJp == null) continue;
                            string objValueJp = objValueNodeJp.Value as string;
                            if (string.IsNullOrEmpty(objValueJp)) continue;

                            JValue objValueNodeCid = photoNode["catalogid"] as JValue;
                            if (objValueNodeCid == null) continue;
                            string objValueCId = objValueNodeCid.Value as string;
                            if (string.IsNullOrEmpty(objValueCId)) continue;

                            JValue objValueNodeCode = photoNode["imgCode"] as JValue;
                            if (objValueNodeCode == null) continue;
                            string objValueCode = objValueNodeCode.Value as string;
                            if (string.IsNullOrEmpty(objValueCode)) continue;


                            objValueCode = HtmlHelper.removeHtmlCode(objValueCode);
                            string objUrl = objValueJp;
                            // The extension comes from imgurl and defaults to .jpg; the file
                            // address itself comes from the download endpoint.
                            string photoExt = Path.getExtName(objValueJp);
                            if (string.IsNullOrEmpty(photoExt))
                            {
                                photoExt = ".jpg";
                            }
                            // Mind the argument order: imgCode fills pic_id, catalogid fills
                            // Catalogid, and pic_id fills originalid.
                            string getUrlApi = string.Format("http://www.quanjing.com/downcomp.aspx?pic_id={0}&Catalogid={1}&originalid={2}", objValueCode, objValueCId, objValuePId);
                            string outStr = webRequest.getStringData(getUrlApi, null, "utf-8", 2, true);
                            // The file address is read from a location.href assignment in the
                            // reply, and the item is added whether or not that match finds
                            // anything.
                            string objUrlx = RegexHelper.MatchOnceMultiLine(outStr, @"(?<=location.href\s+=\s+').*?(?=')");
                            
                            // pid comes from PhotoCount, while the item index uses Photos.Count;
                            // both add one, so 5 existing photos give index 6.
                            string pid = (album.PhotoCount + 1).ToString();

                            Item p = Item.createPhoto(album, pid, album.Photos.Count + 1, objUrlx, objValueTitle, photoExt);
                            album.AddPhoto(p);
                            // Each photo is paced with the photo delay after its extra request to
                            // the download endpoint.
                            this.Delay(DelayType.Photo);
                        }
                    }
                }
                
            }
            
            catch (Exception ex)
            {
                // Any exception, such as malformed JSON, is logged, and detach_items moves on to
                // the next page.
                Log.OutputException(ex);
            }
               
    
        }

    }

}
