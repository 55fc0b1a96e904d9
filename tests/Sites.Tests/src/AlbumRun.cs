using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Tests.Common;

namespace Sites.Tests
{
    /// <summary>
    /// The album example (examples/AlbumDownload) as a user runs it: `mono AlbumDownload.exe url folder
    /// [template Number]`, with config.xml beside it pointing at the websites stand-in (the proxy, https
    /// through its test CA, trusted in a Mono store of its own) and the web service stand-in serving
    /// tests/Sites.Tests/service (the server patterns and scripts).
    /// </summary>
    public sealed class AlbumRun : IDisposable
    {
        public readonly WebStandIn Web;
        public readonly WebServiceStandIn Service;
        private readonly string _configHome = Path.Combine(Path.GetTempPath(), "sites-config-" + Guid.NewGuid().ToString("N"));
        private static string AppFolder { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public AlbumRun()
        {
            string root = Path.Combine(TestEnv.RepoRoot, "tests", "Sites.Tests");
            Web = new WebStandIn(Path.Combine(root, "web"));
            Service = new WebServiceStandIn(Path.Combine(root, "service"));
            Directory.CreateDirectory(_configHome);
            Web.Trust(_configHome);
        }

        /// <summary>
        /// Runs the example into a new folder; returns its exit code, its output and the files it left
        /// there (paths relative to the folder, '/'-separated, sorted).
        /// </summary>
        public Result Run(string url, string number, string config = "", string folder = null)
        {
            folder = folder ?? NewFolder();
            File.WriteAllText(Path.Combine(AppFolder, "config.xml"),
                "<Configuration><Item Key=\"ProductCode\" Value=\"PPD\"/><Item Key=\"WebServiceHosts\" Value=\"" + Service.Host + "\"/>" +
                "<Item Key=\"ProxyType\" Value=\"Custom\"/><Item Key=\"ProxyAddress\" Value=\"" + Web.Proxy + "\"/>" + config + "</Configuration>");
            var psi = new ProcessStartInfo("mono", string.Format("AlbumDownload.exe \"{0}\" \"{1}\" \"{2}\"", url, folder, number))
            {
                UseShellExecute = false,
                WorkingDirectory = AppFolder,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = _configHome;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(url); }
                return new Result { ExitCode = p.ExitCode, Output = output + error.Result, Folder = folder, Files = FilesIn(folder) };
            }
        }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "sites-" + Guid.NewGuid().ToString("N"));
        }

        public static List<string> FilesIn(string folder)
        {
            if (!Directory.Exists(folder)) return new List<string>();
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        public void Dispose()
        {
            Web.Dispose();
            Service.Dispose();
            try { Directory.Delete(_configHome, true); } catch { }
        }

        public class Result
        {
            public int ExitCode;
            public string Output;
            public string Folder;
            public List<string> Files;

            public void Delete()
            {
                try { Directory.Delete(Folder, true); } catch { }
            }
        }
    }
}
