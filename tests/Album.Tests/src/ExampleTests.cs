using System;
using System.Diagnostics;
using System.IO;
using Obremex.CommonLib.Sqlite;
using Tests.Common;
using Xunit;
using BLL = Obremex.Download.BLL;

namespace Album.Tests
{
    /// <summary>
    /// The example program, run as a user runs it, downloads an album that the websites
    /// stand-in serves (reached through the proxy setting), with the catalogue from the web service
    /// stand-in, and records the request and save history in its local store.
    /// </summary>
    public class ExampleTests : IDisposable
    {
        private static readonly string Data = Path.Combine(TestEnv.RepoRoot, "tests", "Album.Tests", "data");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "album-example-" + Guid.NewGuid().ToString("N"));
        private readonly WebServiceStandIn _service = new WebServiceStandIn(Path.Combine(Data, "webservice"));
        private readonly WebStandIn _web = new WebStandIn(Path.Combine(Data, "web"));

        public void Dispose()
        {
            _web.Dispose();
            _service.Dispose();
            try { Directory.Delete(_root, true); } catch { }
        }

        private string App { get { return Path.Combine(_root, "app"); } }

        /// <summary>
        /// The example with the parts it loads and its config.xml beside it, run on url into folder:
        /// its output, and its exit code in code
        /// </summary>
        private string Run(string url, string folder, out int code)
        {
            string app = App;
            Directory.CreateDirectory(app);
            string bin = Path.GetDirectoryName(typeof(ExampleTests).Assembly.Location);
            foreach (string f in Directory.GetFiles(bin))
                if (f.EndsWith(".dll") || f.EndsWith("AlbumDownload.exe") || f.EndsWith("AlbumDownload.exe.config")) File.Copy(f, Path.Combine(app, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(app, "config.xml"), "<Configuration>" +
                "<Item Key=\"WebServiceHosts\" Value=\"" + _service.Host + "\"/>" +
                "<Item Key=\"ProxyType\" Value=\"Custom\"/><Item Key=\"ProxyAddress\" Value=\"" + _web.Proxy + "\"/></Configuration>");

            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(app, "AlbumDownload.exe") + "\" " + url + " \"" + folder + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = _root };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                code = p.ExitCode;
                return output;
            }
        }

        [Fact]
        public void DownloadsAnAlbumIntoTheFolderAndRecordsTheHistory()
        {
            string folder = Path.Combine(_root, "out");
            const string url = "http://photos.example/album/7.html";
            int code;
            string output = Run(url, folder, out code);
            Assert.True(code == 0, output);

            Assert.Contains("template: 示例相册 (Demo.Album)", output);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Data, "web", "photos.example", "img", "2.jpg")), File.ReadAllBytes(Path.Combine(folder, "秋天", "湖.jpg")));
            Assert.True(File.Exists(Path.Combine(folder, "秋天", "枫叶.jpg")));

            SqlLiteHelper.Instance.FilePath = Path.Combine(App, "data.db");
            var request = Assert.Single(BLL.RequestHistory.get_request_history("Demo.Album", 10));
            Assert.Equal(url, request.Url);
            Assert.Equal("示例相册", request.SiteName);
            Assert.Equal(folder, Assert.Single(BLL.SaveHistory.get_save_history(10)).Folder);
        }

        [Fact]
        public void APageThatGivesNoFileExitsWithOneAndRecordsNoFolder()
        {
            int code;
            string output = Run("http://photos.example/album/8.html", Path.Combine(_root, "none"), out code);
            Assert.True(code == 1, output);
            SqlLiteHelper.Instance.FilePath = Path.Combine(App, "data.db");
            Assert.Empty(BLL.SaveHistory.get_save_history(10));
        }
    }
}
