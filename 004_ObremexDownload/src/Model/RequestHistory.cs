/*
 * One request_history row; SiteNumber and SiteName are stored in the Number and Name columns.
 */
using System;

namespace Obremex.Download.Model
{
    public class RequestHistory
    {
        public static string TableName = "request_history";
        public int Id;
        public string SiteName;
        public string SiteNumber;
        public string Url;
        public DateTime Time;
    } // RequestHistory
} // namespace
