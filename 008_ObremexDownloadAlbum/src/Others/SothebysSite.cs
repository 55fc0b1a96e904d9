/*
 * Crawls a single album page from an auction site into a Set of photo items. init stores the
 * address and sets Type to Album. detach_tasks logs in and queues one Set for that address.
 * detach_items calls createPhotos, which fetches the page, takes its title and passes the HTML to
 * detachPhotos. detachPhotos cuts out a photo block with one of two cached patterns, matches each
 * photo in it, and turns root-relative image paths into absolute item addresses. State is shared
 * through Attributes, StartUrl and the cookie container cc, which is copied onto each item.
 */
namespace Obremex.Download.Album.Others
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Obremex.CommonLib.App;
    using Obremex.CommonLib.Util;
    using Obremex.Download.Core;
    using Obremex.Download.Engine;

    public class SothebysSite : Site
    {
        private Hashtable htPreviewAlbums = new Hashtable();

        public SothebysSite()
        {
            this.CurrentTemplate = new SothebysTemplate();
        }


        /// <summary>
        /// Reads AlbumId from Attributes and returns an empty string rather than null when the key
        /// is absent.
        /// </summary>
        public string AlbumId
        {
            get
            {
                if (this.Attributes.Contains("AlbumId"))
                {
                    return this.Attributes["AlbumId"].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Reads UserId from Attributes the same way, with an empty string when the key is absent.
        /// </summary>
        public string UserId
        {
            get
            {
                if (this.Attributes.Contains("UserId"))
                {
                    return this.Attributes["UserId"].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Accepts only addresses starting with the site's plain-http prefix, so an https address
        /// is rejected too; the literal ok signals acceptance, and any other return is the message
        /// shown to the user.
        /// </summary>
        public override string check_input(string url) 
        {
            if (!url.StartsWith("http://www.sothebys.com"))
                return "输入地址必须是 http://www.sothebys.com 开头的。";

            return "ok";
        }
        /// <summary>
        /// Refuses only a null or empty argument; the address itself is stored as given.
        /// </summary>
        public override bool init(string args) 
        {
            if (string.IsNullOrEmpty(args))
                return false;

           
           

            // Album selects the AlbumId branch in detach_tasks and the StartUrl branch in
            // createPhotos.
            this.Type = "Album";
            this.StartUrl = args;
           
            
            return true;
        }

        public override bool detach_tasks()
        {
            string startUrl = this.StartUrl;
           

            // A failed login returns false, so no Set is queued for the crawl.
            if (!this.DoLogin(this.Domain, this.CookieFlag, "pixiv必须要登录账号才能下载原图，登录后按“确定已获取权限”按钮后继续操作", true))
            {
                return false;
            }

            //专辑列表
            Set set = new Set();
            // Exactly one Set is queued, always for the start address, marked public with rights
            // granted and a photo count of -1 before any page is read.
            set.Index = 1;
            this.Name = "苏富比(Sothebys)";
            // When Type matches neither case, set.Id keeps its default value.
            switch (this.Type)
            {
                case "Album":
                    set.Id = this.AlbumId;
                    break;
                case "User":
                    set.Id = this.UserId;
                    break;
            }
            set.Url = this.StartUrl;
            set.Category = "";
            set.PreviewUrl = "";
            set.AuthMode = AuthMode.公开;
            set.HasRight = true;
            set.PhotoCount = -1;
            this.SelectedSets.Add(set);
            return true;
        }

        public override void detach_items(Set set)
        {
            // Parent must be set before createPhotos runs, because that method reads album.Parent
            // for the Type and the cookie container.
            set.Parent = this;
            set.Status = SetStatus.CrawPhoto;
            // Gives a provisional name from the Set's current Name; createPhotos replaces it when
            // the page has a title.
            set.GenerateName(set.Name);
            createPhotos(set);
        }

        /// <summary>
        /// Adds items for one page's HTML, numbering them from photo_start_index; empty content
        /// adds nothing.
        /// </summary>
        public void detachPhotos(Set set, string content, int photo_start_index)
        {
            if (string.IsNullOrEmpty(content))
                return;

            SothebysSite site = set.Parent as SothebysSite;
            List<string> m;

            // 匹配图片块
            if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token)) { return; }
            // Just before this, a Set that already holds more than 10 photos gets no more when no
            // token is present. The primary block pattern is tried first. When it finds nothing,
            // the second pattern and its own match rule are used, and if both fail the page yields
            // no photos.
            string photoBlock = RegexHelper.MatchOnceSingleLine(content, this.GetCacheValue("PhotoBlock"));
            if (!string.IsNullOrEmpty(photoBlock))
            {
                m = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", photoBlock, "Sothebys");
            }
            else
            {
                photoBlock = RegexHelper.MatchOnceSingleLine(content, this.GetCacheValue("PhotoBlock.2"));
                if (string.IsNullOrEmpty(photoBlock))
                {
                    return;
                }
                m = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern", photoBlock, "Sothebys.2");

            }

            // 循环块内的图片  
            int index = photo_start_index;
            // pId is the page's itemId value and is shared by every photo on the page; it is
            // separate from pid below, which is the running index.
            string pId = RegexHelper.MatchOnceMultiLine(content, @"(?<=""itemId"":"").*?(?="")");
            foreach (string m2 in m)
            {
                // Every photo checks the run flag and pause state, so a stop ends the loop
                // mid-page and keeps the photos already added.
                if (!GatherManager.Instance.EnableRun)
                {
                    return;
                }
                GatherManager.Instance.RunPause();
                string photoPageUrl = "";

                // 匹配图片内容
                string photoObjUrl = RegexHelper.MatchOnceMultiLine(m2, @"(?<=data-image-path="").*?(?="")");
                // The data-image-path attribute is preferred and src is the fallback; a match with
                // neither is skipped without using up an index.
                if (string.IsNullOrEmpty(photoObjUrl))
                {
                    photoObjUrl = RegexHelper.MatchOnceMultiLine(m2, @"(?<=src="").*?(?="")");
                    if (string.IsNullOrEmpty(photoObjUrl))
                    {
                        continue;
                    }
                }

                

                // Get Path and Format
                if (photoObjUrl.StartsWith("/"))
                {
                    // Only root-relative paths are kept, by prefixing the site host: /a/b.jpg
                    // becomes host plus /a/b.jpg. An absolute image address leaves photoPageUrl
                    // empty and is skipped below.
                    photoPageUrl = "http://www.sothebys.com" + photoObjUrl;
                }

                if (string.IsNullOrEmpty(photoPageUrl))
                {
                    continue;
                }

                set.Parent.LastMessage = string.Format("正在提取第{0}张图片 - {1}", index, set.Name);
                // The index doubles as the item id, so starting at 1 gives ids 1, 2, 3 in match
                // order.
                string pid = index.ToString();
                Item p = Item.createPhoto(set, pid, index, photoPageUrl, pId);
                ((IGatherObject)p).cc = this.cc;
                // The index advances only for photos that are added, and Delay paces each of them.
                set.AddPhoto(p);
                index++;
                this.Delay();
            }
        }

        /// <summary>
        /// Fetches the album page with a fixed browser user agent and the parent's cookies. For
        /// Album the URL is StartUrl; for User it stays empty.
        /// </summary>
        public void createPhotos(Set album)
        {
            SothebysSite site = album.Parent as SothebysSite;string url = "";
            switch (site.Type)
            {
                case "Album":
                    url = this.StartUrl;
                    break;
                case "User":
                    break;
            }

            webRequest.UserAgent="Mozilla/5.0 (Windows NT 6.1; Trident/7.0; BOIE9;ZHCN; rv:11.0) like Gecko";
            //如果是仅有一页，那么直接分析地址
            string pageContent = webRequest.getStringData(url, album.Parent.cc, this.CurrentTemplate.CharSet, 2, true);
            // An empty response ends the crawl with no photos and leaves the provisional name in
            // place.
            if (string.IsNullOrEmpty(pageContent)) return;

            // 获取标题，取第一页标题
            string name = RegexHelper.MatchOnceSingleLine(pageContent, this.GetCacheValue("GetTitle"));
            // When the page has a title, it replaces the provisional name from detach_items.
            if (!string.IsNullOrEmpty(name))
            {
                album.GenerateName(name);
            }


            // Only this one page is fetched, so numbering always starts at 1.
            int photo_start_index = 1;

            this.detachPhotos(album, pageContent, photo_start_index); 

        }


    }

}
