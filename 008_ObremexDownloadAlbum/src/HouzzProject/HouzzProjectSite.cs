/*
 * Validates project URLs and queues one set for the project page. It then fetches the page with
 * redirects allowed and asks the template's "vip2" script for the title and photo list. init
 * stores Type "item", and detach_tasks adds a set only for that type, so init must run first. Each
 * photo gets a TLS fallback chain and a browser user-agent string in Refer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Obremex.CommonLib.IO;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.Download.Core;
namespace Obremex.Download.Album.HouzzProject
{
    public class HouzzProjectSite : Site
    {
        public HouzzProjectSite()
        {
            CurrentTemplate = new HouzzProjectTemplate();
        }
        /// <summary>
        /// 检查输入的网址
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public override string check_input(string url)
        {
            Match m = Regex.Match(url, "http(s)?://www.houzz.*/projects/.*");
            if (m.Success == false)
            {
                return "必须输入以 https://www.houzz.com/projects/ 开头的项目地址";
            }

            
            return "ok";
        }
        public override bool init(string url)
        {
            // Clears any attributes from an earlier input before classifying the new URL.
            Attributes.Clear();
            

            string pattern = "http(s)?://www.houzz.*/projects/.*";
            if(Regex.Match(url, pattern).Success)
            {
                Attributes.Add("Type", "item");
                Type = "item";
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns the stored ItemId attribute as text, or "" when the key is absent.
        /// </summary>
        public string ItemId
        {
            get
            {
                if (Attributes.Contains("ItemId"))
                {
                    return Attributes["ItemId"].ToString();
                }
                return "";
            }
        }
        /// <summary>
        /// Returns the stored Domain attribute as text, or "" when the key is absent.
        /// </summary>
        public string Domain
        {
            get
            {
                if (Attributes.Contains("Domain"))
                {
                    return Attributes["Domain"].ToString();
                }
                return "";
            }
        }
        public override bool detach_tasks()
        {
            string url = StartUrl;

            // Any Type other than "item" queues no set but still returns true.
            switch (Type)
            {
                case "item":
                    webRequest.IsAllowAutoRedirect = true;
                    Set set = new Set();
                    set.Url = url;
                    set.Index = 1;
                    SelectedSets.Add(set);
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="set"></param>
        public override void detach_items(Set set)
        {
            webRequest.IsAllowAutoRedirect = true;

            // The fetch uses the site's cookie container and the template charset. An empty page
            // yields no items.
            string sHTML = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet);
            if (string.IsNullOrEmpty(sHTML)) return;

            // The project title is extracted by the template's script entry
            // "vip2"/"project_title".
            string name = CurrentTemplate.pyGet<string>("vip2", "project_title", sHTML);

            set.Parent = this;
            set.Status = SetStatus.SAMPLE;
            // GenerateName runs before the title-tag fallback. That fallback only decides whether
            // photos are collected; it does not rename the set.
            set.GenerateName(name);

            if (string.IsNullOrEmpty(name))
            {
                string title_pattern = "(?<=<title>).*?(?=</title>)";
                Match m = Regex.Match(sHTML, title_pattern);
                if (m.Success)
                {
                    name = m.Value;
                }
            }
            // With neither a script title nor a page title, no photos are added.
            if (string.IsNullOrEmpty(name)) return;
            var list = CurrentTemplate.pyGet<List<Gather.FileEntity>>("vip2", "project_photos", sHTML);

            foreach (var xestr in list)
            {
                string extName = CommonLib.IO.Path.getExtName(xestr.Url);
                // Numbering continues from the photos already in the set; for an empty set the
                // items become 1, 2, 3.
                int ai = set.Photos.Count + 1;

                Item photo = Item.createPhoto(set, xestr.Id, ai, xestr.Url, ai.ToString(), extName);
                // Each photo download may fall back from TLS 1.2 to 1.1 and then 1.0.
                photo.SP = CommonLib.Net.FW2SecurityProtocol.tls1_2_tls1_1_tls1_0;
                // Refer is set to a desktop browser user-agent string.
                photo.Refer = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/71.0.3578.98 Safari/537.36";
                set.AddPhoto(photo);
            }

        }
    }

}
