using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Test.CSharpShop
{
    public class ShopSite : csharpSite
    {
        public ShopSite createInstance()
        {
            return new ShopSite();
        }

        public override string check_input(string url)
        {
            // Only item pages are accepted. "ok" is the answer that accepts, anything else
            // refuses.
            return url.StartsWith("http://shop.csalbum.example/item/") ? "ok" : "error";
        }

        public override void detach_items(Set set)
        {
            set.Parent = this;
            string page = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet);
            set.GenerateName(RegexHelper.MatchOnceSingleLine(page, "(?<=<h1>).*?(?=</h1>)"));
            foreach (string url in RegexHelper.MatchStringSingleLine(page, "(?<=data-src=\")[^\"]+"))
            {
                // The file name is the letters after "cup-" in the URL. The index is Photos.Count
                // + 1, so photos are numbered from 1 in page order.
                string name = RegexHelper.MatchOnceSingleLine(url, "(?<=cup-)[a-z]+");
                set.AddPhoto(Item.createPhoto(set, name, set.Photos.Count + 1, url, name));
            }
        }
    }
}
