using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Obremex.LiveUpdate;
using Tests.Common;
using Xunit;

namespace LiveUpdate.Tests
{
    /// <summary>
    /// LiveUpdate.exe as the installed program starts it, the update server from stubs/web.
    /// </summary>
    public class LiveUpdateTest : IDisposable
    {
        /// <summary>
        /// Each test gets its own temp directory, which Dispose removes.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "liveupdate-" + Guid.NewGuid().ToString("N"));
        private readonly string _program;

        public LiveUpdateTest()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "plugins"));
            // the program LiveUpdate starts again: it leaves a mark
            _program = Path.Combine(_dir, "program.sh");
            // When the script runs it writes started.txt, so the test can see that LiveUpdate
            // launched the program.
            File.WriteAllText(_program, "#!/bin/sh\necho started > \"" + _dir + "/started.txt\"\n");
            // The script has to be executable before it can be started, which needs a Unix host.
            Process.Start("chmod", "+x \"" + _program + "\"").WaitForExit();
        }

        public void Dispose()
        {
            // Cleanup errors are ignored so a file that is still held does not fail the test.
            try { Directory.Delete(_dir, true); } catch { }
        }

        private void WriteConfig(string path, int port)
        {
            // LiveUpdate reads the address of update.xml on the local server from config.xml.
            File.WriteAllText(path, "<Configuration><Item Key=\"UpdateServer\" Value=\"http://127.0.0.1:" + port + "/update.xml\"/></Configuration>");
        }

        [Fact]
        public void UpdateDownloadsTheNewerFilesDeletesTheDroppedOneAndStartsTheProgram()
        {
            // The updater runs from _dir, so it and its library are copied beside the files it
            // updates.
            foreach (string f in new[] { "LiveUpdate.exe", "Obremex.CommonLib.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(_dir, f));
            File.WriteAllText(Path.Combine(_dir, "readme.txt"), "readme v1\n");
            File.WriteAllText(Path.Combine(_dir, "same.txt"), "same here\n");
            File.WriteAllText(Path.Combine(_dir, "plugins", "old.dll"), "old\n");
            // The local versions decide the download: readme.txt at version 1 is replaced, and
            // same.txt at 5 keeps its contents.
            File.WriteAllText(Path.Combine(_dir, "version.xml"),
                "<Configuration><Item Key=\"readme.txt\" Value=\"1\"/><Item Key=\"same.txt\" Value=\"5\"/></Configuration>");

            string web = Path.Combine(TestEnv.RepoRoot, "tests", "LiveUpdate.Tests", "web");
            using (var server = new WebStandIn(web))
            {
                WriteConfig(Path.Combine(_dir, "config.xml"), server.Port);
                var start = new ProcessStartInfo("mono", "LiveUpdate.exe \"" + _program + "\"") { UseShellExecute = false, WorkingDirectory = _dir };
                // With MONO_IOMAP=all, Mono ignores case and backslash differences in file paths.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (var p = Process.Start(start))
                {
                    // The 60 s limit makes a hung updater fail the test instead of blocking it.
                    Assert.True(p.WaitForExit(60000), "LiveUpdate did not exit");
                }
            }

            Assert.Equal("plugin v3\n", File.ReadAllText(Path.Combine(_dir, "plugins", "plugin.dll")));
            Assert.Equal("readme v2\n", File.ReadAllText(Path.Combine(_dir, "readme.txt")));
            Assert.Equal("same here\n", File.ReadAllText(Path.Combine(_dir, "same.txt")));
            Assert.False(File.Exists(Path.Combine(_dir, "plugins", "old.dll")));
            string versions = File.ReadAllText(Path.Combine(_dir, "version.xml"));
            // Files in subfolders are keyed with forward slashes in version.xml.
            Assert.Contains("Key=\"plugins/plugin.dll\" Value=\"3\"", versions);
            Assert.Contains("Key=\"readme.txt\" Value=\"2\"", versions);
            Assert.True(File.Exists(Path.Combine(_dir, "started.txt")), "the program was not started");
        }

        [Fact]
        public void ServerDownShowsRetryAndSkipAndSkipStoresNoUpdateAndStartsTheProgram()
        {
            string config = Path.Combine(_dir, "config.xml");
            // Nothing listens on a free port, so the update request fails.
            WriteConfig(config, TestEnv.FreePort());
            // The config file has to be set on the Global instance before the form is created.
            Global.Instance.config.setFilename(config);

            using (var form = new MainForm(new[] { _program }))
            {
                form.Show();
                Control retry = form.Controls["btnRetry"], skip = form.Controls["btnClose"];
                // Pumps the message loop for up to 300 × 50 ms = 15 s, until the skip button
                // appears.
                for (int i = 0; i < 300 && !skip.Visible; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(UpdateStatus.Failed, RequestHelper.Instance.Status);
                Assert.True(retry.Visible && skip.Visible);
                Assert.StartsWith("更新失败", form.Controls["lblMessage"].Text);

                ((Button)skip).PerformClick();
            }

            // Skipping records NoUpdate=1 in config.xml.
            Assert.Contains("Key=\"NoUpdate\" Value=\"1\"", File.ReadAllText(config));
            // The program may start after the form closes, so this waits up to 100 × 50 ms = 5 s.
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(_dir, "started.txt")); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(Path.Combine(_dir, "started.txt")), "the program was not started");
        }
    }
}
