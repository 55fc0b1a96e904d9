/*
 * HttpListener serves a set of fixed paths on a free local port from a background thread, and
 * xunit shares one such server across all HttpTests as a class fixture. Serve switches on the
 * request path. Most branches build a body that is written and closed at the end of the loop,
 * while /slow streams its own parts and skips that step. The tests run PIWebRequest, Download,
 * WebRequestHelper, CookieManager and DMHttpRequest against these paths and compare the echoed
 * text. SlowGo, PIWebRequest.CancelDownload and Global.config are static, so tests that change
 * them set them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Obremex.CommonLib.Net;
using Tests.Common;
using Xunit;

namespace CommonLib.Tests
{
    /// <summary>
    /// A local web server: /page (gb2312 text, echoes the Cookie header), /post (echoes the body),
    /// /headers (echoes Content-Type and Accept), /file (bytes), /login (sets two cookies), /moved (302 to /page),
    /// /slow (three parts of zeros, the second sent when SlowGo is set).
    /// </summary>
    public class WebServerFixture : IDisposable
    {
        private readonly HttpListener _web = new HttpListener();
        public readonly string Root;
        /// <summary>
        /// Returned by /file and compared byte for byte after each download.
        /// </summary>
        public static readonly byte[] FileBytes = { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2, 3, 255 };
        /// <summary>
        /// Each Set releases exactly one WaitOne and then resets, so one Set lets /slow go past its
        /// first part once.
        /// </summary>
        public static readonly AutoResetEvent SlowGo = new AutoResetEvent(false);

        public WebServerFixture()
        {
            int port = TestEnv.FreePort();
            Root = "http://127.0.0.1:" + port;
            _web.Prefixes.Add(Root + "/");
            _web.Start();
            // A background thread does not keep the test process alive after the run ends.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_web.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose stops the listener, and returning ends this
                // thread.
                try { ctx = _web.GetContext(); } catch { return; }
                var req = ctx.Request;
                var resp = ctx.Response;
                byte[] body;
                // The switch uses AbsolutePath, so a query string does not change which branch
                // answers.
                switch (req.Url.AbsolutePath)
                {
                    case "/moved":
                        resp.StatusCode = 302;
                        resp.RedirectLocation = Root + "/page";
                        body = new byte[0];
                        break;
                    case "/login":
                        resp.Headers.Add("Set-Cookie", "sid=abc123; Path=/");
                        body = Encoding.UTF8.GetBytes("ok");
                        break;
                    case "/login2":
                        resp.Headers.Add("Set-Cookie", "sid=abc123; Max-Age=3600; Path=/; HttpOnly");
                        // The expires date contains a comma. Text that splits the response's
                        // cookie header on commas alone would cut this cookie in two, which the
                        // two-cookie test checks against.
                        resp.Headers.Add("Set-Cookie", "lang=zh; expires=Wed, 09-Jun-2038 10:18:14 GMT; Path=/");
                        body = Encoding.UTF8.GetBytes("ok");
                        break;
                    case "/post":
                        // Echoes the method and the raw body, for example "POST a=1&b=相册".
                        body = Encoding.UTF8.GetBytes(req.HttpMethod + " " + new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
                        break;
                    case "/headers":
                        body = Encoding.UTF8.GetBytes(req.ContentType + " " + req.Headers["Accept"]);
                        break;
                    case "/file":
                        body = FileBytes;
                        break;
                    case "/slow":
                        try
                        {
                            // The full length of 30720 bytes is declared up front, so the client
                            // keeps waiting for the rest while the server pauses.
                            resp.ContentLength64 = 3 * 10240;
                            for (int part = 0; part < 3; part++)
                            {
                                resp.OutputStream.Write(new byte[10240], 0, 10240);
                                resp.OutputStream.Flush();
                                // After the first 10240 bytes the server waits up to 5 s for
                                // SlowGo. Later parts follow 500 ms apart, which leaves the
                                // download unfinished while the test cancels it.
                                if (part == 0) SlowGo.WaitOne(5000); else Thread.Sleep(500);
                            }
                            resp.Close();
                        }
                        catch { }
                        // The response is already closed, so the shared write and close below are
                        // skipped.
                        continue;
                    default:
                        // The page is encoded as gb2312 and echoes the request's Cookie header.
                        // With no cookie sent, the body is "<html>相册 </html>".
                        body = Encoding.GetEncoding("gb2312").GetBytes("<html>相册 " + req.Headers["Cookie"] + "</html>");
                        break;
                }
                resp.OutputStream.Write(body, 0, body.Length);
                resp.Close();
            }
        }

        public void Dispose()
        {
            // Stopping the listener makes the pending GetContext in Serve throw, which ends the
            // thread.
            _web.Stop();
        }
    }

    /// <summary>
    /// PIWebRequest, Download, WebRequestHelper, CookieManager and 001's DMHttpRequest against the local server.
    /// </summary>
    public class HttpTests : IClassFixture<WebServerFixture>
    {
        private readonly string _root;

        public HttpTests(WebServerFixture web)
        {
            _root = web.Root;
        }

        [Fact]
        public void PIWebRequestGetsPostsDownloadsAndFollowsRedirects()
        {
            var req = new PIWebRequest();
            // The cookie "sid=1" comes back as "sid=1;", the form in which PIWebRequest sends it.
            Assert.Equal("<html>相册 sid=1;</html>", req.getStringData(_root + "/page", Obremex.CommonLib.Net.Cookie.CreateInstance("127.0.0.1", "sid=1"), "gb2312"));
            Assert.Equal("POST a=1&b=相册", req.PostData(_root + "/post", "a=1&b=相册"));

            string file = Path.Combine(TestPaths.NewFolder(), "f.png");
            Assert.True(req.Download2File(_root + "/file", file, 2));
            Assert.Equal(WebServerFixture.FileBytes, File.ReadAllBytes(file));
            // The true argument appends to the existing file, so the file now holds FileBytes
            // twice.
            Assert.True(req.Download2File(_root + "/file", file, null, 2, true));
            Assert.Equal(WebServerFixture.FileBytes.Concat(WebServerFixture.FileBytes), File.ReadAllBytes(file));
            Assert.False(req.Download2File(_root + "/file", file, null, 2, false, WebServerFixture.FileBytes.Length));

            // GetMovedUrl returns the 302 target without fetching it.
            Assert.Equal(_root + "/page", req.GetMovedUrl(_root + "/moved"));
            req.IsAllowAutoRedirect = true;
            // With redirects allowed, /moved ends at /page. No cookie is passed, so the echo is
            // empty.
            Assert.Equal("<html>相册 </html>", req.getStringData(_root + "/moved", null, "gb2312", 1, false));
        }

        [Fact]
        public void ADownloadCancelledMidwayIsNoSuccess()
        {
            string file = Path.Combine(TestPaths.NewFolder(), "slow.bin");
            bool saved = true;
            // saved starts as true, so only a false return from the download passes the assertion.
            var download = new Thread(() => saved = new PIWebRequest().Download2File(_root + "/slow", file, null, 1));
            download.Start();
            // By now the first part has arrived and the server is holding back the rest until
            // SlowGo is set.
            Thread.Sleep(1000);
            // CancelDownload is static and affects every PIWebRequest, so the finally block clears
            // it even if the join fails.
            PIWebRequest.CancelDownload = true;
            try
            {
                // Releases the server so the download reads again and notices the cancel flag.
                WebServerFixture.SlowGo.Set();
                download.Join();
            }
            finally
            {
                PIWebRequest.CancelDownload = false;
            }
            Assert.False(saved);
            // A cancelled download must leave no partial file behind.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void PIWebRequestReachesSitesThroughTheProxySetting()
        {
            string folder = TestPaths.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "www.album.test"));
            File.WriteAllText(Path.Combine(folder, "www.album.test", "index.html"), "<html>相册首页</html>");
            using (var web = new WebStandIn(folder))
            {
                // The proxy settings are read from Global.config, which is set here before the
                // PIWebRequest is created.
                Obremex.CommonLib.App.Global.config.setValue("ProxyType", "Custom");
                Obremex.CommonLib.App.Global.config.setValue("ProxyAddress", web.Proxy);
                try
                {
                    var req = new PIWebRequest();
                    Assert.Equal(ProxyType.Custom, req.ProxyType);
                    Assert.Equal("<html>相册首页</html>", req.getStringData("http://www.album.test/index.html", null, "utf-8"));
                }
                finally
                {
                    Obremex.CommonLib.App.Global.config.setValue("ProxyType", "");
                }
                // Without the proxy, a name under the reserved .test domain cannot be resolved,
                // and the empty string is the expected result.
                Assert.Equal("", new PIWebRequest().getStringData("http://www.album.test/index.html", null, "utf-8", 1));
            }
        }

        [Fact]
        public void DMHttpRequestSendsTheCallersContentTypeAndAccept()
        {
            var req = new Renretec.Net.Web.DMHttpRequest();
            req.SetHeaderValue("Content-Type", "application/json");
            req.SetHeaderValue("Accept", "text/plain");
            // /headers echoes Content-Type and Accept, so this checks that both headers set by the
            // caller were sent unchanged.
            Assert.Equal("application/json text/plain", req.postData(_root + "/headers", "{}", "utf-8"));
        }

        [Fact]
        public void CookiesFromAResponseAreKeptPerDomainAndSentAgain()
        {
            var req = new PIWebRequest();
            string header;
            // The out parameter receives the response's Set-Cookie text, which CookieManager
            // parses for the domain 127.0.0.1.
            Assert.Equal("ok", req.getStringData(_root + "/login", null, "utf-8", 2, out header, false));
            var manager = new CookieManager();
            manager.Parse4Response(header, "127.0.0.1");
            Assert.Equal("abc123", manager.GetCookieValue("127.0.0.1", "sid"));
            // GetCookie gives the stored cookies for the domain, and the page echo shows that sid
            // was sent.
            Assert.Equal("<html>相册 sid=abc123;</html>", req.getStringData(_root + "/page", manager.GetCookie("127.0.0.1"), "gb2312"));
            manager.Clear();
            // After Clear, a missing cookie reads as an empty string, not null.
            Assert.Equal("", manager.GetCookieValue("127.0.0.1", "sid"));
        }

        [Fact]
        public void EveryCookieOfAResponseIsKeptWithItsOwnValue()
        {
            var req = new PIWebRequest();
            string header;
            req.getStringData(_root + "/login2", null, "utf-8", 2, out header, false);
            var manager = new CookieManager();
            manager.Parse4Response(header, "127.0.0.1");
            Assert.Equal("abc123", manager.GetCookieValue("127.0.0.1", "sid"));
            Assert.Equal("zh", manager.GetCookieValue("127.0.0.1", "lang"));
        }

        [Fact]
        public void DownloadKeepsTheCookiesOfEarlierResponses()
        {
            var d = new Download();
            Assert.Equal("ok", d.getStringDataFromUrl(_root + "/login", ""));
            // The same Download instance sends the cookie that /login set on the earlier call. Its
            // echo has no trailing semicolon.
            Assert.Equal("<html>相册 sid=abc123</html>", d.getStringDataFromUrl(_root + "/page", "", Encoding.GetEncoding("gb2312")));
            Assert.Equal("POST x=相册", d.postToUrl(_root + "/post", "x=相册", "", ""));
            Assert.Equal(WebServerFixture.FileBytes, d.Download2Entity(_root + "/file").data);
        }

        [Fact]
        public void WebRequestHelperGetsPostsAndDownloads()
        {
            var cc = new CookieContainer();
            // The cookie is added for the server's URI, so the container sends it to /page as
            // "sid=9".
            cc.Add(new System.Uri(_root), new System.Net.Cookie("sid", "9"));
            Assert.Equal("<html>相册 sid=9</html>", WebRequestHelper.getStringDataFromUrl(_root + "/page", "", cc, Encoding.GetEncoding("gb2312")));
            Assert.Equal("POST y=2", WebRequestHelper.postToUrl(_root + "/post", "y=2", "", "", cc));
            string file = Path.Combine(TestPaths.NewFolder(), "g.png");
            Assert.True(WebRequestHelper.Download2File(_root + "/file", file, cc));
            Assert.Equal(WebServerFixture.FileBytes, File.ReadAllBytes(file));
            Assert.Equal("", WebRequestHelper.getStringDataFromUrl(_root.Replace("127.0.0.1", "127.0.0.1:1"), "", cc));
        }
    }
}
