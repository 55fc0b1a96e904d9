using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Common
{
    /// <summary>
    /// Starts stubs/web (the websites and update server stand-in) on a free port, serving a folder
    /// laid out as folder/host/path, and stops it on Dispose. Reach it as a proxy (Proxy) or directly
    /// at http://127.0.0.1:Port/ (then the files come from folder/127.0.0.1/).
    /// </summary>
    public sealed class WebStandIn : IDisposable
    {
        public readonly int Port;
        private readonly Process _process;

        /// <summary>host:port as ProxyAddress in config.xml takes it</summary>
        public string Proxy { get { return "127.0.0.1:" + Port; } }

        public WebStandIn(string folder)
        {
            Port = TestEnv.FreePort();
            string script = Path.Combine(TestEnv.RepoRoot, "stubs", "web", "web.py");
            _process = TestEnv.StartAndWait("python3", string.Format("\"{0}\" {1} \"{2}\"", script, Port, folder), Port);
        }

        public void Dispose()
        {
            TestEnv.Stop(_process);
        }
    }
}
