/*
 * Turns one Google image search results page into album photos. createPhotos fetches the URL as
 * UTF-8; if the response is empty, it logs the URL and stops. Otherwise it walks each result block
 * between the <!--m--> and <!--n--> markers, reading the size from "s":"..." and the source URL
 * from imgurl=. Each kept result becomes a BingSearchPhoto added to the album.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Searcher
{
    public class GoogleSearchPhoto : Item
    {
        public static void createPhotos(Set album, string url)
        {
            var content = album.Parent.webRequest.getStringData(url, null, Encoding.GetEncoding("utf-8"));

            //找到了图片内容，开始处理
            if (string.IsNullOrEmpty(content))
            {
                Log.OutputInfo(url);
                return;
            }

            var matchSize = 1;

            var m = Regex.Match(content, "(?<=<!--m-->).*?(?=<!--n-->)",
                                RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // The next match is taken before the block is examined, so a skipped result does not
            // stop the loop.
            while (m.Success)
            {
                var itemContent = m.Value;
                
                //找js内的内容，获取文件大小信息
                m = m.NextMatch();

                var matchJsonSize = Regex.Match(itemContent, "(?<=\"s\":\").*?(?=\")");

                // A block without "s":"..." still yields a photo, with an empty size.
                var size = matchJsonSize.Success ? matchJsonSize.Value : "";

                // The original URL is the imgurl= value up to "&amp;". Results without it, or
                // ending in .html or .htm, are skipped.
                var matchJsonSource = Regex.Match(itemContent, "(?<=imgurl=).*?(?=&amp;)");

                //根据js内的内容，获取原图地址
                var sourceUrl = matchJsonSource.Success ? matchJsonSource.Value : "";

                //有时候获取正确的url后，该URL冒号后还有一串html内容，不崩溃就不管，先把这个方式略过，不下载就好了
                if (!string.IsNullOrEmpty(sourceUrl) && !sourceUrl.EndsWith(".html") && !sourceUrl.EndsWith(".htm"))
                {
                    var photo = new BingSearchPhoto();

                    var extName = Path.getExtName(sourceUrl);

                    // An extension that contains .jpg but goes on past it is cut back to ".jpg".
                    if (extName.Contains(".jpg") && !extName.EndsWith(".jpg"))
                    {
                        extName = ".jpg";

                    }

                    // Position follows the photos already in the album, so with 10 already present
                    // this one becomes 11, with id "11".
                    var index = album.Photos.Count + 1;
                    var indexString = index.ToString();

                    photo.setPhotoInfo(album, indexString, index, sourceUrl,
                                       size, extName, "", null, "");
                    album.AddPhoto(photo);

                    matchSize++;
                }
            }

        }
    }
}
