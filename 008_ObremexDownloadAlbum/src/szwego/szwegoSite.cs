/*
 * Adds szwego shop and item downloading to the download core. szwegoTemplate describes the source
 * and creates szwegoSite instances tied to it. On a site, init reads the shop or item id from the
 * address into Attributes and sets Type, which detach_tasks switches on after logging in. For a
 * shop, detach_tasks walks the album list page by page into PreviewSets; for an item, it queues
 * one set in SelectedSets. detach_items then fetches one set's page and adds its photos and an
 * optional video. Request URLs and page fields come from CurrentTemplate.pyGet lookups.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace Obremex.Download.Album.szwego
{
    public class szwegoTemplate : Template
    {

        public szwegoTemplate()
        {
            Name = "微商相册";
            Number = "szwego";
            Domain = "http://v.JD.com";
            Remark = "支持整店图片下载";
            UserInputText = "店铺地址：";
            HelpUrl = "http://www.downloader-help.example/help.htm";
            SettingShowName = "设置";
            
            EnabelMultiTask = true;
            CharSet = "utf-8";
            Type = TemplateType.Photo;



        }

        public override Site CreateSiteInstance()
        {
            szwegoSite site = new szwegoSite();
            // The site's constructor gave it a fresh szwegoTemplate; this swaps in the template
            // that created it.
            site.CurrentTemplate = this;
            return site;
        }
        public override System.Windows.Forms.DialogResult CallSetting()
        {
            SettingForm frmSetting = new SettingForm();
            return frmSetting.ShowDialog();
        }
    }

    public class szwegoSite : Site
    {
        public szwegoSite()
        {
            CurrentTemplate = new szwegoTemplate();
        }


        public override string check_input(string url)
        {
            // The pattern is not anchored, so the address may appear anywhere in the input.
            // Returning the literal "ok" means success; any other string is shown as the error.
            Match m = Regex.Match(url, @"http(s)?://www.szwego.com/.*");
            if (!m.Success)
            {
                return "必须输入以 https://wwww.szwego.com/ 开头的店铺地址";
            }

            return "ok";
        }
        public override bool init(string url)
        {
            cookie_domains.Clear();
            cookie_domains.Add("www.szwego.com");
            cookie_domains.Add("szwego.com");
            // An address containing shop_detail makes a whole-shop job, and one containing
            // theme_detail makes a single-item job. If neither is present, Type and the ids are
            // left as they were, and init still returns true.
            if (url.Contains("shop_detail"))
            {
                Type = "shop";
                SetAttributeStringValue("ShopId", RegexHelper.MatchOnceMultiLine(url, @"(?<=shop_detail/)\w+\d+"));
            }
            else if (url.Contains("theme_detail"))
            {
                Type = "item";
                SetAttributeStringValue("ShopId", RegexHelper.MatchOnceMultiLine(url, @"(?<=theme_detail/).*?(?=/)"));
                SetAttributeStringValue("ItemId", RegexHelper.MatchOnceMultiLine(url, @"(?<=/)I\d+"));


            }

            return true;
        }

        public string ItemId
        {
            get
            {
                if (Attributes.Contains("ItemId"))
                {
                    return Attributes["ItemId"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        public string ShopId
        {
            get
            {
                if (Attributes.Contains("ShopId"))
                {
                    return Attributes["ShopId"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Fetches one page of the shop's album list, turns each album into a preview Set, and
        /// recurses for the next page. An empty time requests the first page through the basic
        /// lookup. Otherwise, the vip lookup receives the previous page's last time_stamp as the
        /// cursor.
        /// </summary>
        private void detach_albums(string time)
        {
            #region 从返回数据包中解析相册列表
            string albumListUrl = "";
            if (string.IsNullOrEmpty(time))
            {
                albumListUrl = CurrentTemplate.pyGet<string>("basic", "albums", ShopId);
            }
            else
            {
                albumListUrl = CurrentTemplate.pyGet<string>("vip", "albums", ShopId, time);
            }
            webRequest.IsAllowAutoRedirect = true;
            string albumHtml = webRequest.getStringData(albumListUrl, cc, CurrentTemplate.CharSet, 2, true);
            if (string.IsNullOrEmpty(albumHtml)) return;
            string shopName = CurrentTemplate.pyGet<string>("basic", "shop_name", albumHtml);
            if (!string.IsNullOrEmpty(shopName))
            {
                Name = shopName;
            }
            // Without Global.Token, the walk stops once there are more than ten previews. The
            // check runs before this page's albums are added, so a single page can push the count
            // well past ten.
            if (PreviewSets.Count > 10 && string.IsNullOrEmpty(Global.Token)) return;
            #endregion

            List<string> albumLinks = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", albumHtml, "szwego.album");
            string filterBeforeTime = Global.config.getValue("szwego.FilterBeforeTime");
            if (string.IsNullOrEmpty(filterBeforeTime)) filterBeforeTime = "";
            DateTime filterBeforeTime_d = new DateTime(2000,1,1);
            if (!string.IsNullOrEmpty(filterBeforeTime))
            {
                DateTime.TryParse(filterBeforeTime, out filterBeforeTime_d);
            }

            string timeForNext = "";
            foreach (string albumLink in albumLinks)
            {
                string albumID = RegexHelper.MatchOnceMultiLine(albumLink, "(?<=\"link\":\").*?(?=\")");
                string albumTitle = RegexHelper.MatchOnceMultiLine(albumLink, "(?<=\"title\":\").*?(?=\")");
                string goods_id = RegexHelper.MatchOnceMultiLine(albumLink, "(?<=\"goods_id\":\").*?(?=\")");
                // The cursor is overwritten for every album, including ones skipped below, so it
                // ends up as the page's last time_stamp.
                string time_stamp = RegexHelper.MatchOnceMultiLine(albumLink, "(?<=\"time_stamp\":)\\d+(?=,)");
                timeForNext = time_stamp;
                long secondsFrom1970 = 0;
                if (long.TryParse(time_stamp, out secondsFrom1970))
                {
                    DateTime t = TimeHelper.toDateTime(secondsFrom1970);
                    // The first album dated before the cutoff ends the whole walk. Albums already
                    // added from this page and earlier pages stay, and no further page is
                    // requested. A time_stamp that does not parse skips this check.
                    if (t < filterBeforeTime_d)
                    {
                        Global.Tip = "因设置时间超出而结束";
                        return;
                    }
                }
 
                string imgs = RegexHelper.MatchOnceMultiLine(albumLink, "(?<=\"imgs\":\\[).*?(?=\\])");
                // An album whose imgs array is empty gets no Set.
                if(string.IsNullOrEmpty(imgs)) continue;

                string index_url = string.Format("https://www.szwego.com/service/album/get_album_themes_list.jsp?act=single_item&shop_id={0}&goods_id={1}&_=1530753011001", this.ShopId, goods_id);
                Set s = new Set();
                s.Id =  albumID;
                s.Name                  = albumTitle;
                s.Url                   = index_url;
                // Index is 1-based and continues across pages. For example, with 20 previews
                // already present, a page's first three albums get 21, 22 and 23.
                s.Index                 = PreviewSets.Count + 1;
                s.Parent                = this;
                PreviewSets.Add(s);
            }
            if (albumLinks.Count == 0) return;
            // If the last album on a page had no time_stamp, timeForNext is empty and the walk
            // ends here.
            if (string.IsNullOrEmpty(timeForNext)) return;
            Delay(Obremex.Download.Core.DelayType.MILLISECOND, -1);
            detach_albums(timeForNext);
        }
        public override bool detach_tasks()
        {
            string startUrl = StartUrl;

            // If DoLogin fails, no sets are built and false is returned.
            if (!DoLogin(Domain, "token", "打开页面后按“确定已获取权限”按钮继续", true, "", "", "")) return false;


            switch (this.Type)
            {
                case "shop":
                    #region 第一步：获取所有相册列表
                    if (!Attributes.ContainsKey("ShopId")) return false;
                    detach_albums("");

                    #endregion
                    break;
                case "item":
                    // An item job skips the album walk. One Set goes straight into SelectedSets
                    // with the start address as Id and an empty Name, which detach_items later
                    // fills through GenerateName.
                    string albumUrl = string.Format("https://www.szwego.com/service/album/get_album_themes_list.jsp?act=single_item&shop_id={0}&goods_id={1}&_=1530753011001", this.ShopId, this.ItemId);

                    Set set              = new Set();
                    set.Id               = startUrl;
                    set.Name             = "";
                    set.Url              = albumUrl;
                    set.Index            = 1;
                    this.SelectedSets.Add(set);
                    break;

            }

            return true;
        }


        public override void detach_items(Set set)
        {
            webRequest.IsAllowAutoRedirect = true;
            string htmlContent = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet, 2, true);
            if (string.IsNullOrEmpty(htmlContent)) return;
            string albumTitle = CurrentTemplate.pyGet<string>("basic", "shop_title", htmlContent);
            // Removes literal backslash-n pairs left in the extracted text, not real newline
            // characters.
            albumTitle = albumTitle.Replace("\\n", "");
            set.Parent = this;
            set.Status = SetStatus.DEFAULT;
            set.GenerateName(albumTitle);

            set.Description = CurrentTemplate.pyGet<string>("basic", "shop_desc", htmlContent); ;

            #region 解析照片
            string photo = Global.config.getValue("szwego.Photo");
            string video = Global.config.getValue("szwego.Video");
            if (photo != "0")
            {
                py_detach_files(set, "basic", "photos", htmlContent);

            }
            if (video != "0")
            {
                // At most one video is added per set, with id "1", index 1 and an .mp4 extension,
                // and only when the vip lookup returns a URL.
                string url = CurrentTemplate.pyGet<string>("vip", "video", htmlContent);
                if (!string.IsNullOrEmpty(url))
                {
                    set.AddPhoto(Item.createPhoto(
                       parent: set,
                       id: "1",
                       index: 1,
                       picture_url: url,
                       name: "视频",
                       ext: ".mp4"
                       ));
                }
            #endregion


            }

        }

    }
}
