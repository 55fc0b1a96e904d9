using System;
using System.IO;
using Obremex.Download.Core;
using Xunit;

namespace Scripted.Tests
{
    /// <summary>
    /// Templates whose site runs what the web service serves (the rules of its category "Shop"):
    /// a Python module (pySite), C# compiled at run time (csharpSite), a gather rule (AISite), each
    /// picked by the album example for the URL; and the cloud gather (CloudSite), picked by its Number.
    /// </summary>
    public class ScriptSiteTests : IClassFixture<ScriptedEnv>
    {
        private readonly ScriptedEnv _env;

        public ScriptSiteTests(ScriptedEnv env)
        {
            _env = env;
        }

        private string Example(string url, string folder, string number = "")
        {
            int code;
            string output = _env.RunExample(url, folder, number, out code);
            // The example's output goes in as the failure message, so a failed run shows what it
            // printed.
            Assert.True(code == 0, output);
            return output;
        }

        [Fact]
        public void PythonModuleFindsTheAlbumsAndPagesThroughTheirPhotos()
        {
            string folder = Path.Combine(_env.Folder, "py");
            string output = Example("http://photo.pyalbum.example/user/7", folder);

            Assert.Contains("template: 小林的相册 (Test.Py)", output);
            Assert.Contains("set: 春天 (3 files)", output);
            // The file 3.jpg in 春天 can exist only if the module went past the first page of the
            // album.
            Assert.Equal("JPEG 1/c", File.ReadAllText(Path.Combine(folder, "小林", "春天", "3.jpg")));
            Assert.Equal("JPEG 2/a", File.ReadAllText(Path.Combine(folder, "小林", "海边", "1.jpg")));
        }

        [Fact]
        public void CSharpModuleIsCompiledAndItsSiteFillsTheSet()
        {
            string folder = Path.Combine(_env.Folder, "cs");
            string output = Example("http://shop.csalbum.example/item/5.html", folder);

            Assert.Contains("template: C#商店 (Test.CSharp)", output);
            Assert.Equal("PNG side", File.ReadAllText(Path.Combine(folder, "陶瓷茶杯", "side.png")));
            Assert.True(File.Exists(Path.Combine(folder, "陶瓷茶杯", "front.png")));
        }

        [Fact]
        public void CSharpModuleCompilesWithTheHostsReferences()
        {
            string folder = Path.Combine(_env.Folder, "cshost");
            // Test.CSharp also accepts this URL, so the Number is what picks the host module.
            string output = Example("http://shop.csalbum.example/item/5.html", folder, "Test.CSharpHost");

            Assert.Contains("set: 陶瓷茶杯 (2 files)", output);
            // The host module names no photo, so the second photo is saved as 2.png.
            Assert.Equal("PNG side", File.ReadAllText(Path.Combine(folder, "陶瓷茶杯", "2.png")));
        }

        [Fact]
        public void CSharpTemplateWithoutItsModuleAcceptsNoInput()
        {
            // With its module not there, the template must still build a site, and check_input
            // must not answer "ok".
            Site site = new csharpTemplate("无模块", "Test.NoModule").CreateSiteInstance();
            Assert.NotEqual("ok", site.check_input("http://shop.csalbum.example/item/5.html"));
        }

        [Fact]
        public void GatherRuleNamesTheSetAndTakesEachPictureBlock()
        {
            string folder = Path.Combine(_env.Folder, "ai");
            string output = Example("http://gallery.aialbum.example/album/9.html", folder);

            Assert.Contains("template: 规则相册 (Test.AI)", output);
            Assert.Contains("set: 秋天的枫叶 (2 files)", output);
            Assert.Equal("JPEG 9-2", File.ReadAllText(Path.Combine(folder, "秋天的枫叶", "山路.jpg")));
            // a rule the service has no data groups for takes no input
            int code;
            // Exit code 1 together with this message is how the example reports that no template
            // took the URL.
            Assert.Contains("no template accepts", _env.RunExample("http://gallery.aialbum.example/album/9.html", folder, "Test.None", out code));
            Assert.Equal(1, code);
        }

        /// <summary>
        /// The cloud gather takes any URL, so the user picks it by its Number.
        /// </summary>
        [Fact]
        public void CloudGatherDownloadsTheGroupsTheServiceFindsExceptThoseSetOff()
        {
            string folder = Path.Combine(_env.Folder, "cloud");
            // "0" turns the SKU group off for this run, which is why only the 主图 and 描述 files are
            // expected. It is reset in finally so later tests see the setting unset.
            Obremex.CommonLib.App.Global.config.setValue("Cloud.Download.SKU", "0", true);
            string output;
            try
            {
                output = Example("http://item.cloud.example/p/100.html", folder, "Cloud");
            }
            finally
            {
                Obremex.CommonLib.App.Global.config.setValue("Cloud.Download.SKU", "", true);
            }

            Assert.Contains("template: 云采集 (Cloud)", output);
            string[] files = Array.ConvertAll(Directory.GetFiles(Path.Combine(folder, "云采集_羊毛围巾")), Path.GetFileName);
            // Ordinal order keeps the comparison the same under any culture.
            Array.Sort(files, StringComparer.Ordinal);
            Assert.Equal(new[] { "主图m1.jpg", "主图m2.jpg", "描述d1.jpg" }, files);
            Assert.Equal("JPEG m2", File.ReadAllText(Path.Combine(folder, "云采集_羊毛围巾", "主图m2.jpg")));
        }
    }
}
