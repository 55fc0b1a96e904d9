/*
 * Describes one file handled by the updater: its name, target folder, server address and the local
 * and server version strings. check_action turns an action word and the two versions into an
 * ActionStatus. Filepath maps the entry to a location under the application's startup folder and
 * refuses any path that resolves outside it.
 */
using System;
using System.Windows.Forms;
using Obremex.CommonLib.IO;

namespace Obremex.LiveUpdate
{
    public class FileObject
    {
        public FileObject()
        {
            Action = ActionStatus.None;
        }

        public ActionStatus Action { get; set; }

        public string Name { get; set; }

        public string LocalFolder { get; set; }

        public string ServerUrl { get; set; }

        public string LocalVersion { get; set; }

        public string ServerVersion { get; set; }

        public string Filepath
        {
            get
            {
                if (String.IsNullOrEmpty(LocalFolder))
                {
                    return requireInsideStartupPath(String.Format("{0}\\{1}", Application.StartupPath, Name));
                }
                else
                {
                    string folder = requireInsideStartupPath(String.Format("{0}\\{1}", Application.StartupPath, LocalFolder.Replace("/", "\\")));
                    // Folder and name are joined with nothing between them, so LocalFolder needs a
                    // trailing slash: "lib/" and "a.dll" give StartupPath\lib\a.dll, while "lib"
                    // would give StartupPath\liba.dll.
                    string filepath = requireInsideStartupPath(String.Format("{0}\\{1}{2}", Application.StartupPath, LocalFolder.Replace("/", "\\"), Name));

                    // Both paths have passed the startup-folder check before the folder is handed
                    // to createFolder.
                    Path.createFolder(folder);

                    return filepath;
                }
            }
        }

        private static string requireInsideStartupPath(string path)
        {
            // Both sides get a trailing separator, so a sibling such as "App2" does not count as
            // inside "App". GetFullPath resolves ".." first (and gives '/' under Mono). The path is
            // returned as given, not in its full form.
            char separator = System.IO.Path.DirectorySeparatorChar;
            string basePath = System.IO.Path.GetFullPath(Application.StartupPath).TrimEnd(separator) + separator;
            string fullPath = System.IO.Path.GetFullPath(path).TrimEnd(separator) + separator;

            // Example: with StartupPath C:\App, "C:\App\..\x" resolves to "C:\x\", which lacks the
            // "C:\App\" prefix, so the call throws.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(String.Format("Path is outside the application folder: {0}", path));
            }

            return path;
        }

        /// <summary>
        /// Matches the action word case-sensitively. For "Update" the versions compare as numbers,
        /// so "12" beats "9". A string that fails to parse counts as 0, and when the server version
        /// is not newer, Action keeps its previous value.
        /// </summary>
        public void check_action(string action)
        {
            switch (action)
            {
                case "Update":
                    long ServerVersion_long = 0;
                    long.TryParse(ServerVersion, out ServerVersion_long);

                    long LocalVersion_long = 0;
                    long.TryParse(LocalVersion, out LocalVersion_long);

                    if (ServerVersion_long > LocalVersion_long)
                    {
                        Action = ActionStatus.Update;
                    }
                    break;
                case "Delete":
                    Action = ActionStatus.Delete;
                    break;
                default:
                    Action = ActionStatus.None;
                    break;
            }
        }

    }
}
