/*
 * Serializable property bag for a rule's request header row, holding Value, Cookie, Domain and
 * Remark, linked by RuleId.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class RequestHeader : ModelObject
    {
        public int RuleId { get; set; } //条目ID
        public string Value { get; set; }
        public string Cookie { get; set; } //cookie
        public string Domain { get; set; } //domain
        public string Remark { get; set; } //备注

        public RequestHeader() { }
    }
}
