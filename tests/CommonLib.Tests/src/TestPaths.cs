using System.IO;
using System.Windows.Forms;

namespace CommonLib.Tests
{
    /// <summary>
    /// Where the library writes beside the program (Log: update.log) and a fresh folder for a test.
    /// </summary>
    public static class TestPaths
    {
        public static string UpdateLog
        {
            get { return Path.Combine(Application.StartupPath, "update.log"); }
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "commonlib-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
