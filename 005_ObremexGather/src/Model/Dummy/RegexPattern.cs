/*
 * Serializable property bag for a pattern row linked to a rule by RuleId; DAL.RegexPattern filters
 * on columns of the same names and sorts by Order.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class RegexPattern : ModelObject
    {
        public string Caption { get; set; }
        public string Number { get; set; }
        public string BizType { get; set; }
        public int RuleId { get; set; }
        public string RangeType { get; set; }
        public string MatchMode { get; set; }
        public string ResultSelect { get; set; }
        public string Pattern { get; set; }
        public string JSCode { get; set; }
        public string Replace { get; set; }
        public int IsNeedDownload { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>
        /// Compared with &lt;= by the DAL's filter4VIPLevel, so rows with lower values show up at
        /// more levels.
        /// </summary>
        public int VIPLevel { get; set; }
        public int Order { get; set; }

        public RegexPattern() { }
    }
}
