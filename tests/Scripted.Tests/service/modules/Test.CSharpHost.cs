using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Obremex.Download.Core;

namespace Test.CSharpHost
{
    /// <summary>
    /// A module that uses what the host references: Regex (System.dll), LINQ (System.Core), JSON (Newtonsoft.Json).
    /// </summary>
    public class HostSite : csharpSite
    {
        public override void detach_items(Set set)
        {
            set.Parent = this;
            string page = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet);
            // When there is no h1, Match gives an empty Value, not null.
            set.GenerateName(Regex.Match(page, "(?<=<h1>).*?(?=</h1>)").Value);
            // Photos get no name, so each file takes its position as its name. The JSON call only
            // proves Newtonsoft.Json compiles in.
            foreach (string url in Regex.Matches(page, "(?<=data-src=\")[^\"]+").Cast<Match>().Select(m => m.Value))
                set.AddPhoto(Item.createPhoto(set, "", set.Photos.Count + 1, url, "", "", "", null, JsonConvert.SerializeObject(url)));
        }

        public HostSite createInstance()
        {
            return new HostSite();
        }
    }
}
