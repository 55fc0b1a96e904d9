/*
 * Entry point: with no arguments it exits without showing a window; otherwise it loads the config
 * and runs MainForm, whose first argument is the program to relaunch.
 */
using System;
using System.Windows.Forms;

namespace Obremex.LiveUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length != 0)
            {
                Obremex.LiveUpdate.Global.Instance.config.loadConfig();

                Application.Run(new MainForm(args));
            }
        }
    }
}
