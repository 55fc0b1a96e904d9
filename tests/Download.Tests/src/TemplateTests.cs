using System;
using System.Collections.Generic;
using System.IO;
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using Obremex.Gather;
using Tests.Common;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// The template's scripts (IronPython modules "{Number}.{scope}" from the company web service stand-in,
    /// started on a copy of data/webservice), its licence check and the site it creates.
    /// </summary>
    public class TemplateTests : IDisposable
    {
        private readonly WebServiceStandIn _service;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "download-template-" + Guid.NewGuid().ToString("N"));

        public TemplateTests()
        {
            // config.xml, CloudManager and User.currentHost all name this one host, so every
            // script and pattern request reaches the same service.
            _service = new WebServiceStandIn(Path.Combine(TestEnv.RepoRoot, "tests", "Download.Tests", "data", "webservice"));
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "config.xml"),
                "<Configuration><Item Key=\"ProductCode\" Value=\"PPD\"/><Item Key=\"WebServiceHosts\" Value=\"" + _service.Host + "\"/></Configuration>");
            Global.config.setFilename(Path.Combine(_folder, "config.xml"));
            Global.config.loadConfig();
            Global.license.setFilename(Path.Combine(_folder, "license.xml"));
            // No license.xml is written into the new folder, so the licence starts without a code.
            Global.license.loadConfig();
            Obremex.Framework.Cloud.CloudManager.Instance.initServer(new List<string> { _service.Host });
            Obremex.Framework.WebServiceCaller.User.currentHost = _service.Host;
        }

        public void Dispose()
        {
            _service.Dispose();
            try { Directory.Delete(_folder, true); } catch { }
        }

        /// <summary>
        /// Created by name in the last test through SiteClassName "TestSite"; it adds nothing to
        /// Site.
        /// </summary>
        public class TestSite : Site
        {
        }

        [Fact]
        public void ScriptFunctionsOfAScopeRunThroughIronPython()
        {
            Template template = new pyTemplate("测试相册", "Test.Album");
            string page = "<h1>春天</h1><img src=\"a.jpg\"><img src=\"b.png\">";

            Assert.Equal("春天", template.pyGet<string>("basic", "item_name", page));
            // The extra argument is the base URL the script puts before each relative src.
            Assert.Equal(new List<string> { "http://x/a.jpg", "http://x/b.png" }, template.pyGet<List<string>>("basic", "photos", page, "http://x/"));
            List<FileEntity> files = template.pyGet<List<FileEntity>>("basic", "detach_items", page);
            Assert.Equal(2, files.Count);
            Assert.Equal("b.png", files[1].Url);
            Assert.Equal("p2", files[1].Name);

            Assert.True(template.pyMethodExist("sys", "check_input"));
            Assert.True(template.pyGet<bool>("sys", "check_input", "http://album.example/1", null));
            Assert.False(template.pyGet<bool>("sys", "check_input", "http://other.example/1", null));
            // a function or a scope the service does not have
            Assert.False(template.pyMethodExist("sys", "task_actions"));
            Assert.False(template.pyMethodExist("vip", "photos"));
            Assert.Null(template.pyGet<string>("vip", "photos", page));
        }

        [Fact]
        public void ScriptSetsAndFilesBecomeSetsAndItems()
        {
            Template template = new pyTemplate("测试相册", "Test.Album");
            Site site = template.CreateSiteInstance();
            site.Folder = _folder;
            List<Set> sets = site.py_detach_sets("basic", "albums", "", null);
            Assert.Equal(new List<string> { "相册1", "相册2", "相册3" }, sets.ConvertAll(x => x.Name));
            Assert.Equal(3, sets[2].Index);
            Assert.Equal(3, sets[0].PhotoCount);
            Assert.Same(site, sets[0].Parent);

            // without a token a set takes at most 11 files; a file with a group goes into that sub-folder
            Global.Token = "";
            site.py_detach_files(sets[0], "basic", "many_photos", "");
            Assert.Equal(11, sets[0].Photos.Count);
            Assert.Equal("desc", sets[0].Photos[0].GroupName);
            // The file path is the set name as a folder under site.Folder, then the group as a
            // sub-folder when there is one.
            Assert.EndsWith("相册1\\desc\\1.jpg", sets[0].Photos[0].Filepath);
            Assert.EndsWith("相册1\\2.jpg", sets[0].Photos[1].Filepath);
        }

        [Fact]
        public void ServerPatternsPickPhotosNextPageAndCachedValues()
        {
            // A plain Template, not pyTemplate: these patterns come from the service's
            // "ppdownloader.pattern" data for the Number.
            Template template = new Template { Name = "测试相册", Number = "Test.Album" };
            string page = "<h1>夏天</h1><img src=\"1.jpg\" data-big=\"1b.jpg\"><img src=\"2.jpg\"><a class=\"next\" href=\"/a?page=3\">";

            Assert.Equal(new List<string> { "1.jpg", "2.jpg" }, template.RequestPhotos4Match("ppdownloader.pattern", page));
            // The third argument picks a named pattern; a name the service lacks gives an empty
            // list rather than null.
            Assert.Equal(new List<string> { "1b.jpg" }, template.RequestPhotos4Match("ppdownloader.pattern", page, "Test.Album.big"));
            Assert.Empty(template.RequestPhotos4Match("ppdownloader.pattern", page, "Test.Album.none"));
            Assert.Equal("/a?page=3", template.RequestPhotoNextPageUrl(page));

            Newtonsoft.Json.Linq.JArray photos = template.RequestPhotos4Json("ppdownloader.pattern", "{\"data\":{\"photos\":[{\"url\":\"3.jpg\"}]}}", "Test.Album.json");
            Assert.Equal("3.jpg", (string)photos[0]["url"]);
            // Text that is not JSON gives null rather than an exception.
            Assert.Null(template.RequestPhotos4Json("ppdownloader.pattern", "not json", "Test.Album.json"));

            Site site = template.CreateSiteInstance();
            Assert.Equal("(?<=<h1>).*?(?=</h1>)", site.GetCacheValue("GetTitle"));
            // A key with no cached value reads as "".
            Assert.Equal("", site.GetCacheValue("Category.SearchUrl"));
            // a template the service has no patterns for
            Assert.Empty(new Template { Number = "Other" }.RequestPhotos4Match("ppdownloader.pattern", page));
        }

        [Fact]
        public void WithoutALicenceNoTemplateIsLicensed()
        {
            Template template = new pyTemplate("测试相册", "Test.Album");
            template.CheckLicense();
            Assert.False(template.HasLicense());
            // A code that is not a valid licence leaves HasLicense false, the same as having no
            // code.
            Global.license.setValue("LicenseCode", "bm90IGEgbGljZW5jZQ==");
            template.CheckLicense();
            Assert.False(template.HasLicense());
            // A template on which CheckLicense never ran is unlicensed too.
            Assert.False(new Template { Name = "<--以下为电商系列-->", Number = "Biz" }.HasLicense());
        }

        [Fact]
        public void LocalTemplatesAreListedByTheFlagsAndSettingsCountedFromThePattern()
        {
            // The two local templates below are found here; the second flag keeps only those with
            // EnabelMultiTask set, and the first flag leaves none of them.
            List<string> all = Template.GetUsableTemplate(false, false).ConvertAll(t => t.Number);
            Assert.Contains("Test.Local.Multi", all);
            Assert.Contains("Test.Local.Single", all);
            List<string> multi = Template.GetUsableTemplate(false, true).ConvertAll(t => t.Number);
            Assert.Contains("Test.Local.Multi", multi);
            Assert.DoesNotContain("Test.Local.Single", multi);
            Assert.Empty(Template.GetUsableTemplate(true, false));

            Template template = new pyTemplate("测试相册", "Test.Album");
            template.SettingPattern = "<form width=\"300\" height=\"200\"></form><tab><name>下载</name><item><type>CheckBox</type><key>IsVideo</key></item><item><type>TextBox</type><key>Prefix</key></item></tab>";
            // ParamsCount counts the item elements, two here; a non-empty pattern sets the show
            // name to "设置" and an empty one clears it.
            template.CountParams();
            Assert.Equal(2, template.ParamsCount);
            Assert.Equal("设置", template.SettingShowName);
            template.SettingPattern = "";
            template.CountParams();
            Assert.Equal("", template.SettingShowName);
        }

        [Fact]
        public void CreateSiteInstanceMakesTheNamedSiteClassBoundToTheTemplate()
        {
            Template template = new Template { Name = "测试", Number = "Test", SiteClassName = "TestSite" };
            Site site = template.CreateSiteInstance();
            Assert.IsType<TestSite>(site);
            Assert.Same(template, site.CurrentTemplate);
            // Each call makes a new site.
            Assert.NotSame(site, template.CreateSiteInstance());

            template.SiteClassName = "NoSuchSite";
            // An unknown class name falls back to the base Site instead of failing.
            Assert.Equal(typeof(Site), template.CreateSiteInstance().GetType());
        }
    }

    public class LocalMultiTemplate : Template
    {
        public LocalMultiTemplate() { Name = "本地多任务"; Number = "Test.Local.Multi"; EnabelMultiTask = true; }
    }

    public class LocalSingleTemplate : Template
    {
        public LocalSingleTemplate() { Name = "本地单任务"; Number = "Test.Local.Single"; }
    }
}
