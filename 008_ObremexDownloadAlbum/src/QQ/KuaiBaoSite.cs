/*
 * Turns one KuaiBao article page into a single set of photos. check_input rejects any URL that
 * lacks the kuaibao.qq.com host path. init needs only non-empty arguments. detach_tasks wraps the
 * start URL in one Set. detach_items then fetches that page using the template's charset, names
 * the set from its title paragraph, and adds one photo for each URL that the template's pattern
 * finds in the article body.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Encrypt.Base64;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.SimpleTag;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Obremex.Download.Album.QQ
{
    [Serializable]
    public class KuaiBaoSite : Site
    {
        public string cookie_string = "";

        public KuaiBaoSite()
        {
            // This is only a default, because KuaiBaoTemplate.CreateSiteInstance replaces it with
            // the template that created the site.
            this.CurrentTemplate = new KuaiBaoTemplate();
        }

        public override string check_input(string url)
        {
            if (url.Contains("//kuaibao.qq.com/") == false)
            {
                return "请输入您要下载的快报文章地址";
            }
            return "ok";
        }

        public override bool init(string args)
        {
            if (string.IsNullOrEmpty(args)) return false;
            return true;
        }

        public override bool detach_tasks()
        {
            var s = StartUrl;
            var t = new Obremex.Download.Core.Set();
            t.Url = StartUrl;
            SelectedSets.Add(t);
            return true;
        }

        public override void detach_items(Set set)
        {

            // Following redirects means the HTML that gets parsed is the page the link finally
            // resolves to.
            this.webRequest.IsAllowAutoRedirect = true;
            var ret = webRequest.getStringData(set.Url, null, this.CurrentTemplate.CharSet);
            // When the fetch is empty or fails, the set is left with no name and no photos.
            if (string.IsNullOrEmpty(ret))
            {
                return;
            }
            var name = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(ret,
                "(?<=class=\"title\">).*?(?=</p>)");
            name = StringHelper.removeControlChar(name);
            set.GenerateName(name.Trim());

            // Takes the markup between the content-box marker and the showMore element, where
            // quotes and slashes appear escaped.
            var all = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(ret,
                "(?<=content-box).*?(?=id=\"showMore\")");
            if (string.IsNullOrEmpty(all) == false)
            {
                var json = all;
                json = json.Replace("\\\"", "\"");
                json = json.Replace("\\\\/", "/");
                var list = CurrentTemplate.RequestPhotos4Match("ppdownloader.pattern",json);


                var index = 1;
                foreach (var item in list)
                {
                    // The check runs before each photo is added, so without Global.Token the loop
                    // stops once the count reaches 11.
                    if(set.Photos.Count > 10)
                    {
                        if (string.IsNullOrEmpty(Global.Token)) return;
                    }
                    var src = item;
                    var desc = src;

                    // a is the run of digits between /0/ and the next slash in the URL, so
                    // .../0/42/... gives 42. b is the item's 1-based position written as text.
                    var a = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(desc, "(?<=/0/)\\d+(?=/)"); ;
                    var id = (index);
                    var b = id.ToString(); ;

                    set.AddPhoto(Item.createPhoto(set, a, index, src, b));
                    index++;
                }

            }
        }
    }
}
