using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Obremex.CommonLib.App;
using Tests.Common;

namespace Scripted.Tests
{
    /// <summary>
    /// The websites stand-in on web/, the company web service stand-in on a copy of service/, and the
    /// album example (AlbumDownload.exe with the parts it loads) in a fresh folder, with a config.xml
    /// beside it that points it at both (ProxyType Custom, WebServiceHosts); the tests' own calls read
    /// the same config.xml.
    /// </summary>
    public class ScriptedEnv : IDisposable
    {
        public readonly WebStandIn Web;
        public readonly WebServiceStandIn Service;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "scripted-" + Guid.NewGuid().ToString("N"));

        public static string Data(string name)
        {
            return Path.Combine(TestEnv.RepoRoot, "tests", "Scripted.Tests", name);
        }

        public ScriptedEnv()
        {
            Web = new WebStandIn(Data("web"));
            Service = new WebServiceStandIn(Data("service"));
            Directory.CreateDirectory(Folder);
            Directory.CreateDirectory(App);
            string bin = Path.GetDirectoryName(typeof(ScriptedEnv).Assembly.Location);
            foreach (string f in Directory.GetFiles(bin))
                if (f.EndsWith(".dll") || f.EndsWith("AlbumDownload.exe") || f.EndsWith("AlbumDownload.exe.config")) File.Copy(f, Path.Combine(App, Path.GetFileName(f)));
            File.WriteAllText(ConfigFile, string.Format(
                "<Configuration><Item Key=\"ProductCode\" Value=\"PPD\"/><Item Key=\"WebServiceHosts\" Value=\"{0}\"/>" +
                "<Item Key=\"ProxyType\" Value=\"Custom\"/><Item Key=\"ProxyAddress\" Value=\"{1}\"/></Configuration>",
                Service.Host, Web.Proxy));
            Global.config.setFilename(ConfigFile);
            Global.config.loadConfig();
            Global.license.setFilename(Path.Combine(Folder, "license.xml"));
            Global.license.loadConfig();
            Obremex.Framework.Cloud.CloudManager.Instance.initServer(new List<string> { Service.Host });
            Obremex.Framework.WebServiceCaller.User.currentHost = Service.Host;
        }

        /// <summary>the example's folder</summary>
        public string App { get { return Path.Combine(Folder, "app"); } }

        public string ConfigFile { get { return Path.Combine(App, "config.xml"); } }

        /// <summary>
        /// mono AlbumDownload.exe url folder [number], as a user runs it; its output, and its exit code in code
        /// </summary>
        public string RunExample(string url, string folder, string number, out int code)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(App, "AlbumDownload.exe") + "\" " + url + " \"" + folder + "\" " + number)
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Folder };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000)) p.Kill();
                code = p.HasExited ? p.ExitCode : -1;
                return output;
            }
        }

        public void Dispose()
        {
            Web.Dispose();
            Service.Dispose();
            try { Directory.Delete(Folder, true); } catch { }
        }
    }
}
