using System.IO;
using Obremex.Download.Album.Custom;
using Xunit;

namespace Scripted.Tests
{
    /// <summary>
    /// A user's XML template in Rules\ beside the album example (the catalogue loads it with
    /// XmlTemplate.LoadFromXml; the user picks it by its Number, which is its Name), run by CustomSite
    /// with its JavaScript (the template's shared script and each variant's own) through the
    /// MSScriptControl stand-in; then saved, and the saved file run in its place.
    /// </summary>
    public class XmlTemplateTests : IClassFixture<ScriptedEnv>
    {
        private readonly ScriptedEnv _env;

        public XmlTemplateTests(ScriptedEnv env)
        {
            _env = env;
        }

        private void Example(string folder)
        {
            int code;
            string output = _env.RunExample("http://news.custom.example/story/5.html", folder, "新闻图片", out code);
            Assert.True(code == 0, output);
            Assert.Contains("template: 新闻图片 (新闻图片)", output);
            Assert.Contains("set: 新闻图片_湖边的早晨 (4 files)", output);
            string set = Path.Combine(folder, "新闻图片_湖边的早晨");
            Assert.Equal("JPEG lake", File.ReadAllText(Path.Combine(set, "lake.jpg")));
            Assert.Equal("JPEG bird", File.ReadAllText(Path.Combine(set, "bird.jpg")));
            Assert.Equal("PNG 101", File.ReadAllText(Path.Combine(set, "101.png")));
            Assert.Equal("JPEG 201", File.ReadAllText(Path.Combine(set, "201.jpg")));
        }

        [Fact]
        public void RuleFileDownloadsThePageAndKeepsItsScriptsWhenSavedAndLoadedBack()
        {
            string rules = Path.Combine(_env.App, "Rules");
            Directory.CreateDirectory(rules);
            string file = Path.Combine(rules, "news.xml");
            File.Copy(Path.Combine(ScriptedEnv.Data("Rules"), "news.xml"), file, true);
            Example(Path.Combine(_env.Folder, "xml1"));

            XmlTemplate template = XmlTemplate.LoadFromXml(file);
            Assert.IsType<CustomTemplate>(template);
            Assert.Equal("新闻图片", template.Number);
            Assert.True(((CustomTemplate)template).SaveToXml(Path.Combine(rules, "saved.xml")));
            File.Delete(file);
            Example(Path.Combine(_env.Folder, "xml2"));

            File.WriteAllText(file, "<Rule/>");
            Assert.Null(XmlTemplate.LoadFromXml(file));
        }
    }
}
