/*
 * Collects the pins of a Huaban board into the album as photos. createPhotos first fetches the
 * board page and stops if it comes back empty. It then asks for the board page by page as JSON,
 * with a cursor: the pin id of the last photo added is sent as max on the next request, so each
 * page carries on from the previous one. Each pin's pin_id, raw_text, orig_source and file key and
 * type become a photo with a running 1-based position, a source URL, an optional thumbnail URL and
 * an extension. Every request goes through the album parent's shared webRequest and cc.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.Util;
using Obremex.Download.Album.Searcher;
using Obremex.Download.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Obremex.Download.Engine;


namespace Obremex.Download.Album.Huaban
{
    public class HuabanPhoto : Item
    {
        public static void createPhotos(Set album)
        {
            string url = string.Format("http://huaban.com/boards/{0}/", album.Id);
            string refer = string.Format("http://huaban.com/boards/{0}/", album.Id);

            string pageHtml = WebRequestHelper.getStringDataFromUrl(url, refer, album.Parent.cc, true);

            if (string.IsNullOrEmpty(pageHtml))
            {
                return;
            }

            //先计算能载入的次数，然后循环

            int limit = 20;
            // Integer division plus one gives the number of pages to ask for, 20 pins each: 45
            // photos gives 45/20 + 1 = 3 pages, and 40 photos also gives 40/20 + 1 = 3.
            long pageCount = (album.PhotoCount / limit) + 1;

            // Paging cursor: empty on the first request, then the pin id of the last photo added,
            // so the next request's max parameter resumes after it; a page that adds no photo
            // leaves it unchanged for the next request.
            string id = "";
            // 1-based position given to each added photo; it keeps counting across pages rather
            // than restarting per page.
            int posIndex = 1;

            for (long i = 0; i < pageCount; i++)
            {
                // Checked once per page, so a stop takes effect between pages, not in the middle
                // of one.
                if (!GatherManager.Instance.EnableRun)
                {
                    return;
                }

                GatherManager.Instance.RunPause();

                url = string.Format("http://huaban.com/boards/{0}/?hu9han9e&max={1}&limit={2}&wfl=1", album.Id, id, limit);

                // These headers are set on the shared request object before every page so that the
                // server is asked for a JSON answer.
                album.Parent.webRequest.SetHeaderValue("X-Requested-With", "XMLHttpRequest");
                album.Parent.webRequest.SetHeaderValue("X-Request", "JSON");
                album.Parent.webRequest.Accept = "application/json";

                album.Parent.webRequest.Refer = refer;
                album.Parent.webRequest.SetHeaderValue("Pragma", "no-cache");

                string jsonText = album.Parent.webRequest.getStringData(url, album.Parent.cc, Encoding.GetEncoding("utf-8"));

                if (!string.IsNullOrEmpty(jsonText))
                {
                    // A response that starts with "<" is an HTML page, not JSON. The board object
                    // is cut out of the app.page["board"] = ... assignment, lazily up to the first
                    // "}" that is followed by ";". If nothing matches, the page is skipped and the
                    // cursor stays as it was.
                    if (jsonText.StartsWith("<"))
                    {
                        //这个是首次请求时返回的html，需要从里面找一块内容来处理
                        //app.page["board"] = 

                        string findString = StringHelper.getBlockContent(jsonText, @"(?<=(app.page\[""board""\] = )).*?}(?=(;))");
                        if (findString == null)
                        {
                            continue;
                        }

                        jsonText = findString;

                    }

                    if (!string.IsNullOrEmpty(jsonText))
                    {
                        // The parsed object must hold a "board" object with a "pins" array; a page
                        // without "board" adds nothing.
                        JObject pageData = JObject.Parse(jsonText);

                        if (pageData != null)
                        {
                            JObject pageBoardItems = pageData["board"] as JObject;
                            if (pageBoardItems != null)
                            {
                                JArray pageItems = pageBoardItems["pins"] as JArray;

                                foreach (JObject jo in pageItems)
                                {

                                    string photoId = "";
                                    string raw_text = "";
                                    string orig_source = "";
                                    string thumbUrl = "";
                                    string extName = "jpg";

                                    // A pin without a pin_id is skipped entirely.
                                    JValue pin_id = jo["pin_id"] as JValue;

                                    if (pin_id != null)
                                    {
                                        // pin_id is read as a long; its string form serves both as
                                        // the photo id and as the next cursor value.
                                        photoId = ((long)pin_id.Value).ToString();

                                        JValue valRawText = jo["raw_text"] as JValue;
                                        if (valRawText != null)
                                        {
                                            raw_text = valRawText.Value as string;
                                        }

                                        JValue valUrl = jo["orig_source"] as JValue;
                                        if (valUrl != null)
                                        {
                                            if (valUrl.Value != null)
                                            {
                                                orig_source = valUrl.Value as string;
                                            }
                                        }

                                        JToken files = jo["file"];
                                        if (files != null)
                                        {
                                            JValue hb_id = files["key"] as JValue;
                                            if (hb_id != null)
                                            {
                                                string val = hb_id.Value as string;
                                                if (!string.IsNullOrEmpty(val))
                                                {

                                                    // When the pin has no orig_source, the CDN URL built
                                                    // from file.key becomes the source; otherwise
                                                    // orig_source is downloaded and the key URL is kept
                                                    // as the thumbnail.
                                                    if (string.IsNullOrEmpty(orig_source))
                                                    {
                                                        orig_source = string.Format("http://img.hb.aicdn.com/{0}", val);
                                                    }
                                                    else
                                                    {
                                                        thumbUrl = string.Format("http://img.hb.aicdn.com/{0}", val);
                                                    }

                                                    //有时候图片可能下载不到，这时候修改一下文件扩展名去下载看看
                                                    JValue type = files["type"] as JValue;
                                                    if (type != null)
                                                    {
                                                        string typeVal = type.Value as string;
                                                        if (!string.IsNullOrEmpty(typeVal))
                                                        {
                                                            //image/jpeg
                                                            Match m = Regex.Match(typeVal, @"(?<=image/)\w+");
                                                            if (m.Success)
                                                            {
                                                                if (m.Value.ToLower().Contains("jpeg"))
                                                                {
                                                                    extName = "jpg";
                                                                }
                                                                else if (m.Value.ToLower().Contains("png"))
                                                                {
                                                                    extName = "png";
                                                                }
                                                                else
                                                                {
                                                                    extName = m.Value;
                                                                }
                                                            }

                                                            // A photo is added only when file.key and file.type
                                                            // are both non-empty, since this sits inside both
                                                            // checks. orig_source is then never empty, because
                                                            // an empty one was replaced by the key URL above.
                                                            if (!string.IsNullOrEmpty(orig_source))
                                                            {
                                                                // The extension gets its leading dot here, e.g.
                                                                // ".png".
                                                                album.AddPhoto(Item.createPhoto(album, photoId, posIndex, orig_source, raw_text, "." + extName, thumbUrl));
                                                                id = photoId;

                                                                posIndex++;

                                                            }
                                                        }
                                                    }


                                                }
                                            }
                                        }



                                    }


                                }
                            }
                        }
                    }
                }


            }
        }
    }
}
