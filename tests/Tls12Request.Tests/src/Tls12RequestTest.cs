using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Tests.Common;
using Xunit;

namespace Tls12Request.Tests
{
    /// <summary>
    /// Tls12Request.exe started as a user starts it, a local web server, a local caller.
    /// </summary>
    public class Tls12RequestFixture : IDisposable
    {
        private readonly Process _program;
        private readonly HttpListener _web = new HttpListener();
        public readonly int _webPort;
        // a site that speaks only TLS 1.2, its self-signed certificate trusted by the program (XDG_CONFIG_HOME)
        private readonly string _tlsFolder = Path.Combine(Path.GetTempPath(), "tls12-" + Guid.NewGuid().ToString("N"));
        private readonly Process _tls;
        public readonly int _tlsPort = TestEnv.FreePort();

        public Tls12RequestFixture()
        {
            _webPort = TestEnv.FreePort();
            _web.Prefixes.Add("http://127.0.0.1:" + _webPort + "/");
            _web.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            Directory.CreateDirectory(_tlsFolder);
            Start("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -keyout k.pem -out c.pem").WaitForExit();
            // With XDG_CONFIG_HOME pointing at _tlsFolder, the user store cert-sync writes lives
            // only in that folder. The program is started with the same variable, so it trusts the
            // certificate.
            Start("cert-sync", "--quiet --user c.pem").WaitForExit();
            // -tls1_2 accepts no other TLS version. -www answers any GET with a page of its own.
            _tls = TestEnv.StartAndWait("openssl", string.Format("s_server -tls1_2 -quiet -www -accept 127.0.0.1:{0} -cert \"{1}/c.pem\" -key \"{1}/k.pem\"", _tlsPort, _tlsFolder), _tlsPort);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tls12Request.exe");
            _program = Start("mono", "\"" + exe + "\"");
            // Waiting for the first line keeps the tests from starting before the program is up.
            // Ask still retries in case the port opens later.
            _program.StandardOutput.ReadLine(); // "Server Started"
        }

        private Process Start(string file, string arguments)
        {
            // Standard output is redirected so the first line can be read.
            var psi = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = _tlsFolder };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = _tlsFolder;
            return Process.Start(psi);
        }

        private void Serve()
        {
            while (_web.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is stopped, which ends this thread.
                try { ctx = _web.GetContext(); } catch { return; }
                if (ctx.Request.Url.AbsolutePath == "/moved")
                {
                    // A 302 carrying a Location is what get_moved_url has to report.
                    ctx.Response.StatusCode = 302;
                    ctx.Response.RedirectLocation = "http://127.0.0.1:" + _webPort + "/target";
                    ctx.Response.Close();
                    continue;
                }
                // The body is gb2312 and repeats the cookie and the decoded query, so a test can
                // see exactly what the program sent.
                byte[] body = Encoding.GetEncoding("gb2312").GetBytes("<html>相册 " + ctx.Request.Headers["Cookie"] + Uri.UnescapeDataString(ctx.Request.Url.Query) + "</html>");
                ctx.Response.ContentType = "text/html";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            // Kill throws if the program has already exited, and that must not keep the rest of
            // the cleanup from running.
            try { _program.Kill(); } catch { }
            _program.WaitForExit(5000);
            _web.Stop();
            TestEnv.Stop(_tls);
            try { Directory.Delete(_tlsFolder, true); } catch { }
        }
    }

    public class Tls12RequestTest : IClassFixture<Tls12RequestFixture>
    {
        private readonly int _webPort;
        private readonly int _tlsPort;

        public Tls12RequestTest(Tls12RequestFixture fixture)
        {
            _webPort = fixture._webPort;
            _tlsPort = fixture._tlsPort;
        }

        private static string Ask(string message)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    // The program listens on port 54321, not on a free port picked for the test.
                    using (var client = new TcpClient("127.0.0.1", 54321))
                    {
                        var stream = client.GetStream();
                        // The marker ends the request. The reply is read until the program closes
                        // the connection.
                        byte[] data = Encoding.UTF8.GetBytes(message + "ppdrequest.data.transfer.over");
                        stream.Write(data, 0, data.Length);
                        var ms = new MemoryStream();
                        stream.CopyTo(ms);
                        return Encoding.UTF8.GetString(ms.ToArray());
                    }
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(200);
                }
            }
        }

        [Fact]
        public void GetReturnsThePageDecodedWithItsCharsetAndSendsTheCookie()
        {
            string html = Ask("<cmd>get</cmd><url>http://127.0.0.1:" + _webPort + "/page</url><charset>gb2312</charset><cookie>sid=42</cookie>");
            Assert.Equal("<html>相册 sid=42</html>", html);
        }

        [Fact]
        public void GetMovedUrlReturnsTheLocationOfARedirect()
        {
            string location = Ask("<cmd>get_moved_url</cmd><url>http://127.0.0.1:" + _webPort + "/moved</url><charset>utf-8</charset><cookie></cookie>");
            Assert.Equal("http://127.0.0.1:" + _webPort + "/target", location);
        }

        [Fact]
        public void GetMovedUrlReachesASiteThatSpeaksOnlyTls12()
        {
            string url = "https://127.0.0.1:" + _tlsPort + "/album";
            // The TLS site does not redirect, so the URL asked for is the answer.
            Assert.Equal(url, Ask("<cmd>get_moved_url</cmd><url>" + url + "</url><charset>utf-8</charset><cookie></cookie>"));
        }

        [Fact]
        public void ACharacterAcrossThe1024ByteChunksReachesTheSiteWhole()
        {
            string head = "<cmd>get</cmd><url>http://127.0.0.1:" + _webPort + "/page?q=";
            // The 'a's bring everything before 相 to 1022 bytes. 相 is three bytes in UTF-8 (bytes
            // 1022 to 1024), so it spans the edge between the first and second 1024-byte chunk.
            string q = new string('a', 1022 - head.Length) + "相册";
            Assert.Equal("<html>相册 ?q=" + q + "</html>", Ask(head + q + "</url><charset>gb2312</charset><cookie></cookie>"));
        }
    }
}
