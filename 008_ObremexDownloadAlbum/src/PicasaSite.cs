/*
 * Runs one download job for a Picasa page. detach_tasks turns the start URL into a single set.
 * detach_items then fetches that set's page, takes the title text as the file name and a data-du
 * attribute as the file URL, and adds one .zip item. check_input accepts any input, and init only
 * stores the argument string. Both steps turn on automatic redirects on the shared webRequest
 * before fetching.
 */
using System;
using System.Text.RegularExpressions;
using Obremex.Download.Core;
using System.Windows.Forms;
using Obremex.Framework.Plugin;
using Newtonsoft.Json;
using Obremex.CommonLib.App;
using Obremex.Download.Engine;

namespace Obremex.Download.Album
{
    public class PicasaSite : Site
    {
        public PicasaSite()
        {
            // This template is replaced when the site is created through
            // PicasaTemplate.CreateSiteInstance.
            this.CurrentTemplate = new PicasaTemplate();
        }

        public override string check_input(string url)
        {
            return "ok";
        }

        public override bool init(string args)
        {
            this.UserArgs = args;
            return true;
        }

        public override bool detach_tasks()
        {
            webRequest.IsAllowAutoRedirect = true;
            var set = new Core.Set();
            set.Url = this.StartUrl;
            // The start URL is the only set, so it always gets index 1.
            set.Index = 1;
            this.SelectedSets.Add(set);
            return true;
        }

        public override void detach_items(Core.Set set)
        {
            webRequest.IsAllowAutoRedirect = true;
            var pagecontent = webRequest.getStringData(set.Url, this.cc, this.CurrentTemplate.CharSet, 2, true);
            // After an empty or failed fetch the set is left untouched, so its status is never set
            // to Complete.
            if (string.IsNullOrEmpty(pagecontent))
            {
                return;
            }

            string author = "";
            if (string.IsNullOrEmpty(author))
            {
                // The lookarounds keep only the text between the first title tags, and with
                // default options a title that spans lines does not match.
                string s_author = "(?<=<title>).*?(?=</title>)";
                Match m = Regex.Match(pagecontent, s_author);
                if (m.Success)
                {
                    author = m.Value;
                }
            }
            if (string.IsNullOrEmpty(author))
            {
                return;
            }
            set.Parent = this;
            // The set is marked Complete before the URL check, so a page without data-du still
            // ends as Complete with no items.
            set.Status = SetStatus.Complete;
            var imageUrl = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(pagecontent, @"(?<=data-du="").*?(?="")");
            if (string.IsNullOrEmpty(imageUrl))
            {
                Obremex.CommonLib.App.Log.OutputInfo("未提取到下载地址");
                return;
            }
            // The order number continues from the existing photos; for an empty set, i is 1.
            var i = set.Photos.Count + 1;
            var order = i.ToString();
            var name = author;
            var ext = ".zip";
            set.AddPhoto(Item.createPhoto(set, order, i, imageUrl, name, ext));
        }
    }
}
