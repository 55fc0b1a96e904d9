/*
 * Builds the photo list for a JD product from its page HTML and the JD addresses that HTML points
 * to. createMainPhoto and createSkuPhoto find big-image page URLs, one for the main image and one
 * per SKU, and pass them to createPhotoByBigImage, which adds a big and/or small variant of every
 * image on that page. createDescriptionPhoto4JD adds the description images and then the shop's
 * bottom template images under one running index. createFetchDcPhoto adds the top and bottom
 * template images from a given URL. JD.Shop.Download.* settings in Global.config decide which
 * groups are added.
 */
using System;
using System.Text;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.JD
{
    public class JDPhoto : Item
    {
        /// <summary>
        /// Fetches the big-image page as GB2312 and turns each image URL on it into up to two
        /// photos, chosen by the two flags.
        /// </summary>
        public static void createPhotoByBigImage(Set album, string name, string url, bool isDownloadBigImage, bool isDownloadSmallImage)
        {
            string content = album.Parent.webRequest.getStringData(url, album.Parent.cc, Encoding.GetEncoding("gb2312"));

            if (string.IsNullOrEmpty(content))
            {
                return;
            }


            // Takes every value written as img":"..." on the page, each up to the next quote.
            var ms = RegexHelper.Match(content, @"(?<=(img"":"")).*?(?="")", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

            int k = 1;

            string subName = "";

            foreach (System.Text.RegularExpressions.Match m in ms)
            {
                string kString = k.ToString();

                if (isDownloadBigImage)
                {

                    subName = name + "(大图)";

                    // Big and small variants come from one URL by swapping "/n5/" for "/imgzone/"
                    // or for "/n1/". Both get the same id and position k and differ only in the
                    // name suffix.
                    album.AddPhoto(Item.createPhoto(album, kString, k, m.Value.Replace("/n5/", "/imgzone/"), subName));
                }


                if (isDownloadSmallImage)
                {
                    subName = name + "(小图)";

                    album.AddPhoto(Item.createPhoto(album, kString, k, m.Value.Replace("/n5/", "/n1/"), subName));
                }

                // k starts at 1 on every call and advances even when both flags are false.
                k++;
            }

        }

        public static void createMainPhoto(Set album, string content)
        {
            string bigImageUrl = RegexHelper.MatchOnceSingleLine(content, @"http://www.jd.com/bigimage.aspx\?id=\d+");

            if (string.IsNullOrEmpty(bigImageUrl))
            {
                return;
            }

            // Any setting other than the string "0" turns that variant on, so only an explicit "0"
            // turns it off.
            var isDownloadBigImage = Global.config.getValue("JD.Shop.Download.MainPhoto");
            var isDownloadSmallImage = Global.config.getValue("JD.Shop.Download.MainPhotoSmall");

            createPhotoByBigImage(album, "宝贝主图", bigImageUrl, isDownloadBigImage != "0", isDownloadSmallImage!="0");

        }

        public static void createSkuPhoto(Set album, string content)
        {
            // Two page layouts are tried in turn, var ColorSize = [ ... ] and colorSize: [ ... ];
            // each capture ends at the first "]".
            string ColorSize = RegexHelper.MatchOnceSingleLine(content, @"(?<=var\s+ColorSize\s+=\s+\[).*?(?=])");

            //没找到相关内容，再接着试试别的规则
            if (string.IsNullOrEmpty(ColorSize))
            {
                ColorSize = RegexHelper.MatchOnceSingleLine(content, @"(?<=colorSize:\s+\[).*?(?=])");
                //还是没找到直接返回
                if (string.IsNullOrEmpty(ColorSize))
                {
                    return;
                }

            }

            // Each {...} object in the list is one SKU, read for skuid, Color and Size; e.g. Color
            // "Red" and Size "XL" give the name 商品SKU_Red_XL.
            var ms = RegexHelper.Match(ColorSize, @"(?<={).*?}", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

            foreach (System.Text.RegularExpressions.Match m in ms)
            {
                string id = RegexHelper.MatchOnce(m.Value, @"(?<=skuid"":)\d+", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                string color = RegexHelper.MatchOnceSingleLine(m.Value, @"(?<=Color"":"").*?(?="")");
                string size = RegexHelper.MatchOnceSingleLine(m.Value, @"(?<=Size"":"").*?(?="")");

                string name = "商品SKU_" + color + "_" + size;


                var isDownloadBigImage = Global.config.getValue("JD.Shop.Download.SKU");
                var isDownloadSmallImage = Global.config.getValue("JD.Shop.Download.SKUSmall");

                // Each SKU gets its own big-image page, so its images are numbered from 1 again
                // inside createPhotoByBigImage.
                string bigImageUrl=string.Format("http://www.jd.com/bigimage.aspx?id={0}",id);



                createPhotoByBigImage(album, name, bigImageUrl, isDownloadBigImage != "0", isDownloadSmallImage != "0");
            }
        }


        public static void createDescriptionPhoto4JD(Set album, string content)
        {

            // The parent is cast to JDSite because ItemId and CurrentTemplate are needed below.
            JDSite parent = album.Parent as JDSite;

            // Running index shared by both description loops, so the bottom images carry on the
            // numbering: five lazy-loaded images put the first bottom image at 6.
            int i = 1;
            //京东 描述需要先获取url
            string url = "";
            // The description URL is taken from desc: '...' first. If that is missing, a numeric
            // desc id is put into the d.3.cn desc URL with the showdesc callback.
            url = RegexHelper.MatchOnce(content, @"(?<=desc:\s+').*?(?='\s+\})", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

            if (string.IsNullOrEmpty(url))
            {
                var s = RegexHelper.MatchOnce(content, @"(?<=desc:\s+)\d+(?=\s+\})", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                url = string.Format("http://d.3.cn/desc/{0}?callback=showdesc", s);
            }

            string description = parent.webRequest.getStringData(url, parent.cc, parent.CurrentTemplate.CharSet, 2);

            // The description comes back with escaped quotes. Unescaping them lets
            // data-lazyload="..." match, and each such value is added as a description image.
            description = description.Replace("\\\"", "\"");

            var msDes = RegexHelper.Match(description, @"(?<=(data-lazyload="")).*?(?="")", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

            foreach (System.Text.RegularExpressions.Match m in msDes)
            {
                string strUrl = m.Value;

                string indexString = i.ToString();
                album.AddPhoto(Item.createPhoto(album, indexString, i, strUrl, "商品描述"));

                i++;
            }

            {
                //京东 描述底部图片需要另取
                JDSite site = parent;
                {
                    string wareUrl = string.Format("http://rms.shop.jd.com/json/wareTemplate/queryWareTemplateContent.action?skuId={0}&jsoncallback=_showPopTemplete", site.ItemId);
                    {
                        string data = album.Parent.webRequest.getStringData(wareUrl, album.Parent.cc, "utf-8", 2);
                        if (!string.IsNullOrEmpty(data))
                        {
                            // This response keeps its quotes escaped, so the pattern matches
                            // src=\"...\" directly. Each URL then has its escaped slashes \/
                            // turned back into /.
                            msDes = RegexHelper.Match(data, @"(?<=(src=\\"")).*?(?=\\"")", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                            foreach (System.Text.RegularExpressions.Match m in msDes)
                            {
                                string strUrlCell = m.Value;
                                //先对url特殊字符进行处理
                                strUrlCell = strUrlCell.Replace("\\/", "/");

                                string indexString = i.ToString();
                                album.AddPhoto(Item.createPhoto(album, indexString, i, strUrlCell, "商品描述"));

                                i++;
                            }
                        }
                    }
                }
            }

        }
        public static void createFetchDcPhoto(Set album,string url)
        {

            string isDownloadTop = Global.config.getValue("JD.Shop.Download.Description.Top");
            string isDownloadBtm=Global.config.getValue("JD.Shop.Download.Description.Bottom");

            // With both parts set to "0", nothing is fetched. Each part below runs only when its
            // setting is exactly "1", so any other value fetches the page but adds nothing for
            // that part.
            if(isDownloadTop=="0"&&isDownloadBtm=="0"){
                return;
            }

            string content = CommonLib.Net.WebRequestHelper.getStringDataFromUrl(url, "", album.Parent.cc, Encoding.GetEncoding("gbk"), 20000, true);

            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            content = content.Replace("\\/", "/");
            content = content.Replace("\\\"", "\"");
            content = content.Replace("&amp;", "&");


            if (isDownloadTop == "1")
            {
                //处理顶图
                string top = RegexHelper.MatchOnce(content, @"(?<=wareTemplateContent)(.*?)(?=/html>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                if (!string.IsNullOrEmpty(top))
                {
                    var ms = RegexHelper.Match(top, @"(?<=src=\"")(.*?)(?=\"")", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                    // j advances only for kept URLs, so positions have no gaps; top and bottom
                    // each count from 1.
                    int j = 1;
                    foreach (System.Text.RegularExpressions.Match m in ms)
                    {
                        string strUrl = RegexHelper.MatchOnceSingleLine(m.Value, @"http://.*?\.(gif|jpg|png)");

                        if (!string.IsNullOrEmpty(strUrl))
                        {
                            string indexString = j.ToString();
                            album.AddPhoto(Item.createPhoto(album, indexString, j, strUrl, "描述顶图"));

                            j++;
                        }
                    }
                


                }
            }

            if (isDownloadBtm == "1")
            {
                //处理底部
                string btm = RegexHelper.MatchOnce(content, @"(?<=wareTemplateBottomContent)(.*?)(?=/html>)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                // The bottom part goes through the same steps on the text after
                // wareTemplateBottomContent and is labelled 描述底图.
                if (!string.IsNullOrEmpty(btm))
                {
                    var ms = RegexHelper.Match(btm, @"(?<=src=\"")(.*?)(?=\"")", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                    int j = 1;

                    foreach (System.Text.RegularExpressions.Match m in ms)
                    {


                        string strUrl = RegexHelper.MatchOnceSingleLine(m.Value, @"http://.*?\.(gif|jpg|png)");
                        if (!string.IsNullOrEmpty(strUrl))
                        {
                            string indexString = j.ToString();
                            album.AddPhoto(Item.createPhoto(album, indexString, j, strUrl, "描述底图"));

                            j++;
                        }
                    }

                }
            }
        }
    }
}
