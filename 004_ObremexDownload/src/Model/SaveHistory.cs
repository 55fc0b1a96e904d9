/*
 * One save_history row: a saved folder and the time it was first recorded.
 */
using System;

namespace Obremex.Download.Model
{
    public class SaveHistory
    {
        public static string TableName = "save_history";
        public int Id;
        public string Folder;
        public DateTime Time;
    } // SaveHistory
} // namespace
