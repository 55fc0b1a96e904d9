using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Sqlite;
using Obremex.Download;
using Obremex.Download.Album;
using Obremex.Download.Core;
using BLL = Obremex.Download.BLL;
using Model = Obremex.Download.Model;

namespace AlbumDownload
{
    /// <summary>
    /// The host's part for the album plug-ins: mono AlbumDownload.exe &lt;url&gt; &lt;folder&gt; [template Number].
    /// config.xml beside the exe (Global.config) gives the company web service's hosts (WebServiceHosts)
    /// and the proxy (ProxyType, ProxyAddress); the local store is data.db beside the exe.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// What the host that loads the plug-ins references besides them (System, System.Core, Newtonsoft.Json):
        /// a server C# module is compiled against the exe's references (CSharpManager), and the compiler
        /// writes a reference into the exe only for an assembly whose types the exe names.
        /// </summary>
        private static readonly Type[] HostReferences = { typeof(System.Text.RegularExpressions.Regex), typeof(System.Linq.Enumerable), typeof(Newtonsoft.Json.JsonConvert) };

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: mono AlbumDownload.exe <url> <folder> [template Number]");
                return 2;
            }
            string url = args[0];
            string folder = Path.GetFullPath(args[1]);
            Console.WriteLine("config: {0}, web service: {1}, proxy: {2} {3}", Path.Combine(Application.StartupPath, "config.xml"),
                Global.config.getValue("WebServiceHosts"), Global.config.getValue("ProxyType"), Global.config.getValue("ProxyAddress"));

            // the local store
            DBController store = new DBController();
            string dbPath = Path.Combine(Application.StartupPath, "data.db");
            if (File.Exists(dbPath))
            {
                SqlLiteHelper.Instance.FilePath = dbPath;
                store.update_schema();
            }
            else
            {
                store.create_new_schema(dbPath);
            }

            // the template catalogue; the first template (or the one the user picked by its Number) whose site accepts the URL
            Site site = null;
            foreach (Template template in TemplateManager.GetUsableTemplate4PPDownloader("", false))
            {
                if (template.GetType() == typeof(Template)) continue;  // header entries
                if (args.Length > 2 && template.Number != args[2]) continue;
                Site candidate = template.CreateSiteInstance();
                if (candidate.check_input(url) == "ok")
                {
                    site = candidate;
                    break;
                }
            }
            if (site == null)
            {
                Console.WriteLine("no template accepts {0}", url);
                return 1;
            }
            Console.WriteLine("template: {0} ({1})", site.CurrentTemplate.Name, site.CurrentTemplate.Number);
            BLL.RequestHistory.add_request_history(new Model.RequestHistory { SiteName = site.CurrentTemplate.Name, SiteNumber = site.CurrentTemplate.Number, Url = url, Time = DateTime.Now });

            // the site's flow
            site.Folder = folder;
            site.StartUrl = url;
            if (!site.init(url) || !site.detach_tasks())
            {
                Console.WriteLine("nothing found: {0}", Global.Tip);
                return 1;
            }
            site.SelectedSets.AddRange(site.PreviewSets);
            int failed = 0, found = 0;
            foreach (Set set in new List<Set>(site.SelectedSets))
            {
                set.Parent = site;  // a chosen set belongs to the site, whose Folder it is saved under
                site.detach_items(set);
                found += set.Photos.Count;
                Console.WriteLine("set: {0} ({1} files)", set.Name, set.Photos.Count);
                foreach (Item item in set.Photos)
                {
                    int result = item.Download();
                    if (result == 0) failed++;
                    Console.WriteLine("  {0} {1}", result == 2 ? "there" : result == 1 ? "saved" : "failed", item.Filepath);
                }
            }
            if (found == 0)
            {
                Console.WriteLine("nothing found: {0}", Global.Tip);
                return 1;
            }
            BLL.SaveHistory.add_save_history(new Model.SaveHistory { Folder = folder, Time = DateTime.Now });
            return failed == 0 ? 0 : 1;
        }
    }
}
