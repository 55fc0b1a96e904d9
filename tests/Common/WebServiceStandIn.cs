using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Common
{
    /// <summary>
    /// Starts stubs/webservice (the company web service stand-in) on a free port, on a copy of a data
    /// folder made for the test, and stops it on Dispose.
    /// </summary>
    public sealed class WebServiceStandIn : IDisposable
    {
        public readonly int Port;
        public readonly string DataFolder;
        private readonly Process _process;

        /// <summary>host:port as the client's host lists take it</summary>
        public string Host { get { return "127.0.0.1:" + Port; } }

        /// <param name="dataTemplate">folder copied as the service's data folder; null starts it empty</param>
        public WebServiceStandIn(string dataTemplate = null)
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "webservice-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            if (dataTemplate != null)
                Copy(dataTemplate, DataFolder);
            Port = TestEnv.FreePort();
            string script = Path.Combine(TestEnv.RepoRoot, "stubs", "webservice", "webservice.py");
            _process = TestEnv.StartAndWait("python3", string.Format("\"{0}\" {1} \"{2}\"", script, Port, DataFolder), Port);
        }

        private static void Copy(string from, string to)
        {
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + dir.Substring(from.Length));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, to + file.Substring(from.Length));
        }

        public void Dispose()
        {
            TestEnv.Stop(_process);
            try { Directory.Delete(DataFolder, true); } catch { }
        }
    }
}
