using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using Tests.Common;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// A rule-driven site (the base methods AISite hands its calls to): the rule's data-group and
    /// detach-value patterns from the web service stand-in, the page from a local web server.
    /// </summary>
    public class RuleSiteTests : IDisposable
    {
        private readonly WebServiceStandIn _service;
        private readonly HttpListener _web = new HttpListener();
        private readonly int _port = TestEnv.FreePort();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "download-rule-" + Guid.NewGuid().ToString("N"));

        public RuleSiteTests()
        {
            _service = new WebServiceStandIn(Path.Combine(TestEnv.RepoRoot, "tests", "Download.Tests", "data", "webservice"));
            Directory.CreateDirectory(_folder);
            // The product code and web service host come from this file, and both must be loaded
            // before the site is created.
            File.WriteAllText(Path.Combine(_folder, "config.xml"),
                "<Configuration><Item Key=\"ProductCode\" Value=\"PPD\"/><Item Key=\"WebServiceHosts\" Value=\"" + _service.Host + "\"/></Configuration>");
            Global.config.setFilename(Path.Combine(_folder, "config.xml"));
            Global.config.loadConfig();
            // The license file is never written, so no licence is loaded.
            Global.license.setFilename(Path.Combine(_folder, "license.xml"));
            Global.license.loadConfig();
            Obremex.Framework.WebServiceCaller.User.currentHost = _service.Host;

            _web.Prefixes.Add("http://127.0.0.1:" + _port + "/");
            _web.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_web.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _web.GetContext(); } catch { return; }
                // Every path gets the same page: two "p" blocks with pictures, one "p" block
                // without, and one "o" block.
                byte[] body = Encoding.UTF8.GetBytes("<html><h2>秋天的相册</h2><ul>" +
                    "<li class=\"p\"><img src=\"http://127.0.0.1:" + _port + "/1.jpg\" title=\"枫叶\"></li>" +
                    "<li class=\"p\"><img src=\"http://127.0.0.1:" + _port + "/2.jpg\" title=\"湖\"></li>" +
                    "<li class=\"p\"><span>no picture</span></li>" +
                    "<li class=\"o\"><img src=\"http://127.0.0.1:" + _port + "/1-original.jpg\" title=\"原图\"></li></ul></html>");
                ctx.Response.ContentType = "text/html; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _web.Stop();
            _service.Dispose();
            // A failure to delete the folder is ignored so the rest of Dispose still runs.
            try { Directory.Delete(_folder, true); } catch { }
        }

        [Fact]
        public void TheRulePatternsFillTheSetWithItsFiles()
        {
            Template template = new AITemplate("规则相册", "Test.AI");
            Site site = template.CreateSiteInstance();
            site.Folder = _folder;
            string url = "http://127.0.0.1:" + _port + "/album/9";

            // Order matters: the rule must be fetched before DetachTask makes the set, and
            // DetachItems then fills that set.
            Assert.Equal("ok", site.RequestRule(url));
            Assert.True(site.DetachTask());
            Set set = Assert.Single(site.SelectedSets);
            site.DetachItems(set);

            Assert.Equal("秋天的相册", set.Name);
            Assert.Equal(SetStatus.DetachFilesSuccess, set.Status);
            // the block without a picture is left out; the VIP group needs a licence
            Assert.Equal(new List<string> { "枫叶", "湖" }, set.Photos.ConvertAll(p => p.Name));
            Assert.Equal("http://127.0.0.1:" + _port + "/2.jpg", set.Photos[1].Url);
            // The file path ends in the set name, a backslash, then the photo name with ".jpg".
            Assert.EndsWith("秋天的相册\\湖.jpg", set.Photos[1].Filepath);

            // A template with no rule on the service gets an answer other than "ok".
            Assert.NotEqual("ok", new AITemplate("没有规则", "Test.None").CreateSiteInstance().RequestRule(url));
        }
    }
}
