/*
 * Serializable property bag for a branch page row, linked to its rule by RuleId; its strings start
 * null because the constructor sets nothing.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class BranchPage : ModelObject
    {
        public string Caption { get; set; } //标题
        public string Number { get; set; } //编号
        public string Type { get; set; } //BranchPage:识别文件,LoopPage:识别数量
        public int RuleId { get; set; }
        public string UrlFormat { get; set; } //url
        public string Remark { get; set; } //备注

        public BranchPage() { }
    }
}
