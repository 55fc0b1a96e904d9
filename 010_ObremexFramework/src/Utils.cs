/*
 * Opens a path in Windows Explorer by starting explorer.exe through the shell, with the path
 * wrapped in double quotes so that a path containing spaces arrives as one argument.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Security.Cryptography;

namespace Obremex.Framework
{
    public class Utils
    {
        /// <summary>
        /// 以资源浏览器方式打开指定文件夹
        /// </summary>
        public static void StartUrl(string url)
        {
            Process.Start(new ProcessStartInfo()
            {
                FileName = "explorer.exe",
                WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System),
                UseShellExecute = true,
                Verb = "open",
                Arguments = string.Format("\"{0}\"", url)
            });
        }
    }
}
