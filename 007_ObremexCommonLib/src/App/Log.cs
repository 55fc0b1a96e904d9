/*
 * Writes diagnostic text to update.log in the startup folder through File.WriteFileContent with
 * UTF-8. Info, error and exception calls pass identical arguments, and for exceptions only Message
 * is written, without the exception type or stack trace.
 */
using System;
using System.Windows.Forms;
using Obremex.CommonLib.IO;
namespace Obremex.CommonLib.App
{
    public class Log
    {
        private static string filepath = Application.StartupPath + "\\update.log";
        public static void OutputInfo(String strMessage)
        {
            File.WriteFileContent(filepath, strMessage, System.Text.Encoding.UTF8, true);
        }
        public static void OutputError(String strMessage)
        {
            File.WriteFileContent(filepath, strMessage, System.Text.Encoding.UTF8, true);
        }
        public static void OutputException(Exception ex)
        {
            File.WriteFileContent(filepath, ex.Message, System.Text.Encoding.UTF8, true);
        }
    }
}
