using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Tests.Common;
using Xunit;
using Model = Obremex.Framework.Model;
using BLL = Obremex.Framework.BLL;

namespace WebControls.Tests
{
    /// <summary>
    /// The example site examples/AdminWeb deployed in a temporary folder and run by the xsp4 stand-in; its
    /// categories (华东 01, 上海 01.01, 华南 02) in the SQL Server stand-in, put there through BLL.Category.
    /// </summary>
    public sealed class AdminSite : IDisposable
    {
        private readonly SqlServerStandIn _sql = SqlServerStandIn.Start();
        private readonly string _site = Path.Combine(Path.GetTempPath(), "adminweb-" + Guid.NewGuid().ToString("N"));
        private readonly int _port = TestEnv.FreePort();
        private readonly Process _xsp;

        public AdminSite()
        {
            _sql.UseFor("Default", "Content");
            foreach (var c in new[] { new[] { "01", "华东" }, new[] { "01.01", "上海" }, new[] { "02", "华南" } })
                Assert.True(BLL.Category.Insert(new Model.Category { BizCode = "Common.Group", Number = c[0], Name = c[1] }));

            // the site folder as it is deployed: the page, web.config pointed at the stand-in, the folder image, bin/
            string example = Path.Combine(TestEnv.RepoRoot, "examples", "AdminWeb");
            string bin = Path.Combine(_site, "bin");
            Directory.CreateDirectory(bin);
            Directory.CreateDirectory(Path.Combine(_site, "Images", "TreeView"));
            File.Copy(Path.Combine(example, "Default.aspx"), Path.Combine(_site, "Default.aspx"));
            File.Copy(Path.Combine(TestEnv.RepoRoot, "010_ObremexFramework", "Images", "TreeView", "folder.png"),
                Path.Combine(_site, "Images", "TreeView", "folder.png"));
            var config = new XmlDocument();
            config.Load(Path.Combine(example, "web.config"));
            foreach (XmlElement add in config.SelectNodes("/configuration/connectionStrings/add"))
                add.SetAttribute("connectionString", _sql.ConnectionString);
            config.Save(Path.Combine(_site, "web.config"));
            string here = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string dll in Directory.GetFiles(here, "*.dll").Where(f => !Path.GetFileName(f).StartsWith("xunit") && !f.EndsWith(".Tests.dll")))
                File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)));

            _xsp = TestEnv.StartAndWait("mono", string.Format("\"{0}\" --root \"{1}\" --port {2} --address 127.0.0.1",
                Path.Combine(here, "Xsp4StandIn.exe"), _site, _port), _port);
        }

        public string Url(string path)
        {
            return "http://127.0.0.1:" + _port + "/" + path;
        }

        public string FolderImage
        {
            get { return Path.Combine(_site, "Images", "TreeView", "folder.png"); }
        }

        /// <summary>GET, or with form a postback of the page's hidden fields and form</summary>
        public string Request(string path, NameValueCollection form = null)
        {
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                try
                {
                    if (form == null)
                        return web.DownloadString(Url(path));
                    foreach (Match m in Regex.Matches(Request(path), "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
                        if (form[m.Groups[1].Value] == null)
                            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
                    return Encoding.UTF8.GetString(web.UploadValues(Url(path), form));
                }
                catch (WebException e) when (e.Response != null)
                {
                    using (var reader = new StreamReader(e.Response.GetResponseStream()))
                        throw new Exception(path + ": " + e.Message + "\n" + reader.ReadToEnd());
                }
            }
        }

        public void Dispose()
        {
            if (_xsp != null)
                TestEnv.Stop(_xsp);
            _sql.Dispose();
            try { Directory.Delete(_site, true); } catch { }
        }
    }

    /// <summary>
    /// Default.aspx (a BaseManagerPage reading Action and Id) with a CategoryTreeView, a TreeViewWithFolder,
    /// a MultiStateText and a grid with a GridTemplate column.
    /// </summary>
    public class AdminWebTests : IClassFixture<AdminSite>
    {
        private readonly AdminSite _site;

        public AdminWebTests(AdminSite site)
        {
            _site = site;
        }

        private string Get(string path)
        {
            return _site.Request(path);
        }

        [Fact]
        public void CategoryPage_ShowsTreeTextAndGrid()
        {
            int id = BLL.Category.getModel("Common.Group", "01.01").ID;
            string view = Get("Default.aspx?Action=View&Id=" + id);

            // the category tree: the unclassified root first, 上海 a child of 华东 (node 1), each with the folder image
            Assert.Matches("id=\"tvCategory_0_txt\"[^>]*title=\"ID:-1；Number:-1\"[^>]*>未分类</a>", view);
            Assert.Matches("id=\"tvCategory_1_txt\"[^>]*>华东</a>", view);
            Assert.Matches("id=\"tvCategory_1_0_txt\"[^>]*title=\"ID:" + id + "；Number:01.01\"[^>]*>上海</a>", view);
            Assert.Matches("id=\"tvCategory_2_txt\"[^>]*>华南</a>", view);
            Assert.Contains("<img src=\"Images/TreeView/folder.png\"", view);
            Assert.Equal(File.ReadAllBytes(_site.FolderImage), new WebClient().DownloadData(_site.Url("Images/TreeView/folder.png")));
            // the folder tree lists the root categories only
            Assert.Matches("id=\"tvFolder_0_txt\"[^>]*>华东</a>", view);
            Assert.Matches("id=\"tvFolder_1_txt\"[^>]*>华南</a>", view);
            Assert.DoesNotContain("tvFolder_2_txt", view);

            // View shows the name as text, Edit in a text box, New (no Action, no Id) an empty box
            Assert.Contains("<span>上海</span>", view);
            Assert.DoesNotContain("type=\"text\"", view);
            string edit = Get("Default.aspx?Action=Edit&Id=" + id);
            Assert.Matches("<input type=\"text\" value=\"上海\" name=\"[^\"]+\" />", edit);
            Assert.DoesNotContain("<span>上海</span>", edit);
            Assert.Matches("<input type=\"text\" name=\"[^\"]+\" />", Get("Default.aspx"));

            // the grid: the GridTemplate column's header and a check box in each row
            Assert.Contains("<th scope=\"col\">选择</th><th scope=\"col\">编号</th><th scope=\"col\">名称</th>", view);
            Assert.Equal(3, view.Split(new[] { "type=\"checkbox\"" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void SelectingACategory_ListsItAndItsDescendants()
        {
            // a click on a node posts back 'sel|<node path>'; the grid then lists CategoryTreeView.getIDs()
            string east = _site.Request("Default.aspx", new NameValueCollection { { "__EVENTTARGET", "tvCategory" }, { "__EVENTARGUMENT", "sel|1" } });
            Assert.Contains("<td>01</td><td>华东</td>", east);
            Assert.Contains("<td>01.01</td><td>上海</td>", east);
            Assert.DoesNotContain("华南</td>", east);

            string unclassified = _site.Request("Default.aspx", new NameValueCollection { { "__EVENTTARGET", "tvCategory" }, { "__EVENTARGUMENT", "sel|0" } });
            Assert.Contains(">未分类</a>", unclassified);
            Assert.DoesNotContain("type=\"checkbox\"", unclassified);
        }
    }
}
