using System;

namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// 时间转换
    /// </summary>
    public class TimeHelper
    {
        /// <summary>
        /// 1970-01-01（UTC）起的秒数转为本地时间
        /// </summary>
        public static DateTime toDateTime(long secondsFrom1970)
        {
            DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Read as UTC, then shifted to the machine's zone; 0 gives 1970-01-01 08:00 on a UTC+8
            // machine.
            return d.AddSeconds(secondsFrom1970).ToLocalTime();
        }
    }
}
