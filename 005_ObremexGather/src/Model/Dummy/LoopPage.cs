/*
 * Serializable property bag for a loop page row, linked to its rule by RuleId, with a URL format
 * and a delay.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class LoopPage : ModelObject
    {
        public int RuleId { get; set; } //RuleId
        public int LoopDelay { get; set; } //循环延时（ms）
        public string UrlFormat { get; set; } //url
        public string Remark { get; set; } //备注

        public LoopPage() { }
    }
}
