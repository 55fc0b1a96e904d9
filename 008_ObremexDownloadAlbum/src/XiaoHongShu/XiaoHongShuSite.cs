/*
 * Builds a forum photo-album gatherer from a forum page address or a bare forum name. init
 * resolves the forum name and stores it in two attributes; detach_tasks then uses them to scrape
 * every album into PreviewSets, first page from HTML and later pages from JSON. detach_items is
 * called per album afterwards and requests its photo list in pages of 200, adding one photo per
 * JSON entry. The GatherManager singleton is checked before each request so a stop ends the loops
 * early.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using Obremex.CommonLib.App;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Web;

namespace Obremex.Download.Album.XiaoHongShu
{
    public class XiaoHongShuSite : Site
    {
        public XiaoHongShuSite()
        {
            CurrentTemplate = new XiaoHongShuTemplate();
        }

        /// <summary>
        /// Returns false only for a null or empty url; otherwise true, even when no forum name
        /// could be found.
        /// </summary>
        public override bool init(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            string forum_name = "";
            // For a forum page address the name is scraped from the page's script text; any other
            // input is taken as the forum name itself.
            if (url.StartsWith("http://tieba.baidu.com/"))
            {
                string html_body = this.webRequest.getStringData(url, this.cc, "utf-8", 2, true);
                if (!string.IsNullOrEmpty(html_body))
                {
                    // Matches the quoted value after forum_name: or forumName: followed by
                    // whitespace, ending at the closing quote before a comma.
                    forum_name = RegexHelper.MatchOnce(html_body, "(?<=((forum_name)|(forumName)):\\s+').*?(?=',)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (string.IsNullOrEmpty(forum_name))
                    {
                        // Fallback for pages that assign the name as forum_name = '...'.
                        forum_name = RegexHelper.MatchOnce(html_body, "(?<=forum_name\\s+=\\s+').*?(?=')", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    }
                }
            }
            else
            {
                forum_name = url;
            }

            if (!string.IsNullOrEmpty(forum_name))
            {
                SetAttributeStringValue("org_name", forum_name);
                // The "name" attribute holds the UTF-8 URL-encoded form, upper-cased so percent
                // escapes are upper-case; ToUpper also upper-cases any ASCII letters in the name.
                // org_name keeps the raw text for display.
                var gbk_forum_name = HttpUtility.UrlEncode(forum_name, System.Text.Encoding.UTF8).ToUpper();
                SetAttributeStringValue("name", gbk_forum_name);
                url = string.Format("http://tieba.baidu.com/photo/g?kw={0}&cat_id=all", gbk_forum_name);
            }

            // If no name was found, StartUrl stays the input url and getAlbums later does nothing
            // because the "name" attribute is empty.
            StartUrl = url;
            return true;
        }

        /// <summary>
        /// Must run after init, since it reads org_name and StartUrl; it always reports success.
        /// </summary>
        public override bool detach_tasks()
        {
            string url = this.StartUrl;
            this.Name = "百度贴吧图册_" + GetAttributeStringValue("org_name");
            this.LastMessage = "正在获取所有相册，请稍候...";
            this.getAlbums(url);
            this.StartIsSet = true;
            return true;
        }

        /// <summary>
        /// Returns 0 when the count marker is missing; int.Parse throws if the text before the next
        /// tag is not a plain integer.
        /// </summary>
        private int getAlbumCount(string content)
        {
            Match album_count_match = Regex.Match(content, "(?<=grbh_left_amount\">).*?(?=<)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (album_count_match.Success)
            {
                return int.Parse(album_count_match.Value);
            }
            return 0;
        }

        /// <summary>
        /// Parses one HTML fragment of album blocks, from the first page or from the JSON of later
        /// pages, and appends one Set per block.
        /// </summary>
        private void queryAlbum4Page(string data)
        {
            Match albums_match = Regex.Match(data, "(?<=gr_block_main\">).*?(?=<div class=\"op_move_to_edit\">)", RegexOptions.Singleline);
            if (!albums_match.Success)
                return;

            string forum_name = GetAttributeStringValue("name");

            // Each album entry runs from an img tag up to the next closing div.
            for (Match albums_item_match = Regex.Match(albums_match.Value, "(?=<img).*?(?=</div>)", RegexOptions.Singleline); albums_item_match.Success; albums_item_match = albums_item_match.NextMatch())
            {
                Match photo_url_match = Regex.Match(albums_item_match.Value, "(?<=src=\").*?(?=\")");
                Match name_match = Regex.Match(albums_item_match.Value, "(?<=title=\").*?(?=\")");
                // The photo count is the text between the first "> and the following span tag;
                // int.Parse throws if it is not numeric.
                Match photo_count_match = Regex.Match(albums_item_match.Value, "(?<=\">).*?(?=<span)");
                Match url_match = Regex.Match(albums_item_match.Value, "(?<=href=\").*?(?=\")");

                // The album id is the digits after /p/ in the link; with no match it is an empty
                // string.
                Match id_match = Regex.Match(url_match.Value, "(?<=/p/)\\d+");

                string id = id_match.ToString();

                var set = new Set();
                set.Name = name_match.Success ? Path.replaceKeyword(name_match.Value, 80) : "";
                set.Id = id;
                // Index continues from the sets already collected, so albums from page 2 follow on
                // from page 1.
                set.Index = PreviewSets.Count + 1;
                set.Url = url_match.Success ? url_match.Value : "";
                set.Category = "无";
                set.PreviewUrl = photo_url_match.Success ? photo_url_match.Value : "";
                set.AuthMode = AuthMode.UNKNOWN;
                set.HasRight = true;
                set.PhotoCount = photo_count_match.Success ? int.Parse(photo_count_match.Value) : 0;

                // Called before the set is added to PreviewSets.
                set.GenerateLocalAlbumFolderPhotoCount(this, true);

                PreviewSets.Add(set);
            }
        }


        /// <summary>
        /// Takes the album count from the first page and fetches the rest at 30 per page. Example:
        /// 65 albums give 65/30+1 = 3 pages, so pages 2 and 3 are requested as JSON.
        /// </summary>
        private void getAlbums(string url)
        {
            List<Set> albums = new List<Set>();
            string forum_name = GetAttributeStringValue("name");

            if (!string.IsNullOrEmpty(forum_name))
            {
                string html_body = this.webRequest.getStringData(url, this.cc, CurrentTemplate.CharSet, 2, true);
                if (string.IsNullOrEmpty(html_body)) return;

                this.queryAlbum4Page(html_body);
                int album_count = getAlbumCount(html_body);
                // An exact multiple such as 60 albums still gives 3 pages.
                int page_count = (album_count / 30) + 1;
                for (int i = 2; i <= page_count; i++)
                {
                    // Stops the whole scan when gathering has been disabled.
                    if (!GatherManager.Instance.EnableRun)
                        return;
                    GatherManager.Instance.RunPause();
                    string request_url = string.Format("http://tieba.baidu.com/photo/g?kw={0}&alt=jview&pn={1}&rn=30&cat_id=all&_=1396408995043", forum_name, i);
                    string json = this.webRequest.getStringData(request_url, this.cc, this.CurrentTemplate.CharSet, 2, true);
                    if (string.IsNullOrEmpty(json)) continue;
                    JObject root_obj = JObject.Parse(json);
                    if (root_obj != null)
                    {
                        JObject data_obj = root_obj["data"] as JObject;
                        if (data_obj != null)
                        {
                            // data.catalog_detail_list_html carries the same album HTML as the
                            // first page, so it reuses queryAlbum4Page; a missing or empty
                            // response skips only that page.
                            JValue value = data_obj["catalog_detail_list_html"] as JValue;
                            if (value != null)
                            {
                                this.queryAlbum4Page(value.Value.ToString());
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Marks the album as gathered and owned by this site before its photos are requested.
        /// </summary>
        public override void detach_items(Set set)
        {
            set.Parent = this;
            set.Status = SetStatus.GATHERED;
            set.GenerateName(set.Name);

            _create_photos(set);
        }


        /// <summary>
        /// Requests the photo list in slices of pn entries, bounded by ps and pe, and adds a photo
        /// for each complete JSON entry.
        /// </summary>
        private void _create_photos(Set set)
        {
            if (!GatherManager.Instance.EnableRun)
                return;
            GatherManager.Instance.RunPause();

            string forum_name = GetAttributeStringValue("name");
            int pn = 200;
            // Example: 450 photos give 450/200+1 = 3 requests.
            int page_count = (set.PhotoCount / pn) + 1;
            for (int i = 0; i < page_count; i++)
            {
                if (!GatherManager.Instance.EnableRun)
                    return;
                GatherManager.Instance.RunPause();

                // With 450 photos the slices are 0-199, 200-399 and 400-599, the last clamped to
                // 400-450; with 0 photos one request goes out with ps and pe both 0.
                int ps = i * pn;
                int pe = (ps + pn - 1);
                if (pe > set.PhotoCount) pe = set.PhotoCount;
                if (ps > set.PhotoCount) ps = set.PhotoCount;
                string request_url = string.Format("http://tieba.baidu.com/photo/g/bw/picture/list?kw={0}&alt=jview&rn=200&tid={1}&pn=1&ps={2}&pe={3}&wall_type=v&_=0.3698538163396100", forum_name, set.Id, ps, pe);
                string json = this.webRequest.getStringData(request_url, this.cc, this.CurrentTemplate.CharSet, 2, true);
                if (string.IsNullOrEmpty(json)) continue;
                JObject root_obj = JObject.Parse(json);
                if (root_obj != null)
                {
                    JObject data_obj = root_obj["data"] as JObject;
                    if (data_obj != null)
                    {
                        // Stops adding photos once the set holds more than 10 and Global.Token is
                        // empty; the check runs once per page, so a page can push the count past
                        // 10.
                        if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token)) return;
                        // The template turns the data object into an array of photo entries using
                        // the pattern key given here; null means the page adds nothing.
                        JArray jChildren = CurrentTemplate.RequestPhotos4Json("ppdownloader.pattern", data_obj.ToString());
                        if (jChildren != null)
                        {
                            for (int j = 0; j < jChildren.Count; j++)
                            {
                                JObject children_obj = jChildren[j] as JObject;
                                if (children_obj == null) continue;
                                JValue pic_id_value = children_obj["pic_id"] as JValue;
                                // An entry missing pic_id, index or descr is skipped entirely.
                                if (pic_id_value == null) continue;
                                string pic_id = pic_id_value.Value as string;

                                JValue index_value = children_obj["index"] as JValue;
                                if (index_value == null) continue;
                                // The JSON index counts from 0 while photo indexes count from 1,
                                // so index 0 becomes photo 1.
                                long ps_val = (long)index_value.Value + 1;

                                JValue desc_value = children_obj["descr"] as JValue;
                                if (desc_value == null) continue;
                                string descr = desc_value.Value as string;

                                // The download address is built from pic_id alone with a .jpg
                                // extension, and descr becomes the photo name.
                                string str_att_url = string.Format("http://imgsrc.baidu.com/forum/pic/item/{0}.jpg", pic_id);
                                set.AddPhoto(Item.createPhoto(set, pic_id, (int)ps_val, str_att_url, descr));
                            }
                        }
                    }
                }
            }

        }
    }

}
