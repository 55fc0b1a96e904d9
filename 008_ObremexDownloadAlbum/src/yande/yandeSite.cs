/*
 * Implements a pySite that downloads yande.re search results. check_input validates the search URL
 * and stores it in UserArgs. init then registers the cookie domain and sets the search URL as both
 * start and main page. AuthAlbum just opens that main page. The silent query and photo-splitting
 * hooks have empty bodies.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using Obremex.Gather;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Obremex.Download.Album.yande
{
    public class yandeSite : pySite
    {
        public yandeSite()
        {
            // 120 seconds becomes 120000 ms, giving slow search pages a longer IO timeout.
            webRequest.IOTimeout = (int)TimeSpan.FromSeconds(120).TotalMilliseconds;
        }

        /// <summary>
        /// Backed by the shared Attributes store under "UserId". It yields "" when the key is
        /// absent, so callers never see null for a missing entry.
        /// </summary>
        public string UserId1
        {
            get
            {
                if (Attributes.Contains("UserId"))
                {
                    return Attributes["UserId"].ToString();
                }
                else { return ""; }
            }
            set
            {
                Attributes["UserId"] = value;
            }
        }

        public override string check_input(string url)
        {
            //地址分析
            if (!RegexHelper.HasMatch(url, @"https://yande.re/post\?tags=.*", RegexOptions.IgnoreCase | RegexOptions.Singleline)) { return "起始地址必须为https://yande.re/post?tags=开头"; }

            UserArgs = url;

            return "ok";
        }

        /// <summary>
        /// Always returns true; the same URL serves as both StartUrl and MainPageUrl.
        /// </summary>
        public override bool init(string url)
        {
             
            cookie_domains.Add("yande.re");
         
            Type = "Search";
            this.StartUrl = this.MainPageUrl = url;

            return true;
        }

        /// <summary>
        /// Authorisation succeeds exactly when the main page opens; msg carries OpenMainPage's
        /// message.
        /// </summary>
        public override bool AuthAlbum(Set previewAlbum, out string msg)
        {
            return this.OpenMainPage(out msg);
        }

        public override void QueryAlbumsBySilent()
        {
        }

        private void _detach_photos_set(Set set, string content)
        {
        }
    }
}
