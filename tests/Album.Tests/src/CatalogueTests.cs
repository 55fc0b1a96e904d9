using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obremex.CommonLib.App;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Tests.Common;
using Xunit;

namespace Album.Tests
{
    /// <summary>
    /// The template catalogue from the rules the web service stand-in serves
    /// (tests/Album.Tests/data/webservice/rules: Shop, Biz with a private rule, Art).
    /// </summary>
    public class CatalogueTests : IDisposable
    {
        private readonly WebServiceStandIn _service = new WebServiceStandIn(Path.Combine(TestEnv.RepoRoot, "tests", "Album.Tests", "data", "webservice"));
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "album-catalogue-" + Guid.NewGuid().ToString("N"));

        public CatalogueTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "config.xml"),
                "<Configuration><Item Key=\"WebServiceHosts\" Value=\"" + _service.Host + "\"/></Configuration>");
            Global.config.setFilename(Path.Combine(_folder, "config.xml"));
            Global.config.loadConfig();
            Global.license.setFilename(Path.Combine(_folder, "license.xml"));
            Global.license.loadConfig();
            Obremex.Framework.WebServiceCaller.User.currentHost = _service.Host;
        }

        public void Dispose()
        {
            _service.Dispose();
            try { Directory.Delete(_folder, true); } catch { }
        }

        [Fact]
        public void TrialCatalogueGroupsTheServerRulesUnderHeadersWithThePromptFirstAndMoreLast()
        {
            Assert.True(Global.IsTrial);
            List<Template> list = TemplateManager.GetUsableTemplate4PPDownloader("", false);
            List<string> numbers = list.Select(t => t.Number).ToList();

            Assert.Equal(new[] { "None", "Shop", "Demo.Album", "Biz", "Demo.Shop", "Art", "Demo.View", "Group" }, numbers.Take(8));
            Assert.Equal("--请选择要下载的网站--", list[0].Name);
            Assert.Equal("More", numbers.Last());
            Assert.DoesNotContain("Demo.Private", numbers);
            // trial: the Advance headers, then the user-defined ones with the new-template entry
            Assert.Equal(new[] { "Group", "Search", "Video", "Others", "Local", "Expert", "UserDefine.Expert" },
                numbers.Where(n => new[] { "Group", "Search", "Video", "Others", "Local", "Expert", "UserDefine.Expert" }.Contains(n)));
            Assert.Contains("Baidu.Tieba", numbers);

            AITemplate ai = Assert.IsType<AITemplate>(list[2]);
            Assert.Equal(TemplateType.AI, ai.Type);
            Assert.Equal("sid", ai.LoginFlag);
            pyTemplate py = Assert.IsType<pyTemplate>(list[4]);
            Assert.Equal(new object[] { "gbk", "1.0", "店铺地址", 1, "设置" }, new object[] { py.CharSet, py.MinAppVersion, py.Usage, py.ParamsCount, py.SettingShowName });
            Assert.IsType<AITemplate>(list[6]);  // FromServer: IntegratedWebView is no Python/CSharp rule

            // GetUsableTemplates: one Official header a category, its rules through rule2template
            List<Template> usable = TemplateManager.GetUsableTemplates();
            Assert.Equal(new[] { "Art", "Demo.View", "Biz", "Demo.Private", "Demo.Shop", "Shop", "Demo.Album" }, usable.Select(t => t.Number));
            Assert.Equal("<----------- 以下为 电商 ----------->", usable[2].Name);
            Assert.Equal(TemplateType.Official, usable[2].Type);
            Assert.Equal("Demo.View", Assert.IsType<csharpTemplate>(usable[1]).Rule.Number);
            Assert.IsType<AITemplate>(usable[6]);

            Template a = new Template { Number = "A" }, b = new Template { Number = "B" }, b2 = new Template { Number = "B" }, c = new Template { Number = "C" };
            Assert.Equal(new[] { a, b, c, c }, TemplateManager.Merge(new List<Template> { a, b }, new List<Template> { b2, c, c }));
        }

        [Fact]
        public void TrialCatalogueListsEachTemplateOnceWhereItFirstStands()
        {
            List<Template> list = TemplateManager.GetUsableTemplate4PPDownloader("", false);
            List<string> entries = list.Select(t => t.GetType().FullName + " " + t.Number).ToList();  // Taobao and JiYouJia have two classes each
            Assert.Equal(entries.Distinct(), entries);
            List<string> numbers = list.Select(t => t.Number).ToList();
            int tieba = numbers.IndexOf("Baidu.Tieba");
            Assert.True(numbers.IndexOf("Group") < tieba && tieba < numbers.IndexOf("Search"));
        }
    }
}
