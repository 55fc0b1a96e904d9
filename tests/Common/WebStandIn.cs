using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Common
{
    /// <summary>
    /// Starts stubs/web (the websites and update server stand-in) on a free port, serving a folder
    /// laid out as folder/host/path, and stops it on Dispose. Reach it as a proxy (Proxy) or directly
    /// at http://127.0.0.1:Port/ (then the files come from folder/127.0.0.1/). https goes through CONNECT
    /// with certificates of a test CA made in CaFolder; Trust(configHome) makes Mono trust it for the
    /// programs started with XDG_CONFIG_HOME=configHome. Dispose deletes the CA.
    /// </summary>
    public sealed class WebStandIn : IDisposable
    {
        public readonly int Port;
        public readonly string CaFolder = Path.Combine(Path.GetTempPath(), "web-ca-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;

        /// <summary>host:port as ProxyAddress in config.xml takes it</summary>
        public string Proxy { get { return "127.0.0.1:" + Port; } }

        public WebStandIn(string folder)
        {
            Port = TestEnv.FreePort();
            string script = Path.Combine(TestEnv.RepoRoot, "stubs", "web", "web.py");
            _process = TestEnv.StartAndWait("python3", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"", script, Port, folder, CaFolder), Port);
        }

        /// <summary>adds the CA to the Mono trust store under configHome (cert-sync --user)</summary>
        public void Trust(string configHome)
        {
            var psi = new ProcessStartInfo("cert-sync", "--quiet --user \"" + Path.Combine(CaFolder, "ca.pem") + "\"") { UseShellExecute = false };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
            using (var p = Process.Start(psi)) p.WaitForExit();
        }

        public void Dispose()
        {
            TestEnv.Stop(_process);
            try { Directory.Delete(CaFolder, true); } catch { }
        }
    }
}
