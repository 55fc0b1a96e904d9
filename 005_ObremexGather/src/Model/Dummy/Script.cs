/*
 * Serializable property bag for a script row of a rule, holding its source and language, with
 * Order as the DAL's sort key and RuleId as its filter.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class Script : ModelObject
    {
        public int RuleId { get; set; } //规则Id
        public string Caption { get; set; } //标题
        public string ScriptLanguage { get; set; } //脚本语言种类
        public string BizCode { get; set; } //用于身份识别
        public string Action { get; set; } //脚本用来解释规则中的哪一种动作（Search,DownloadFile,VerifyScript）
        public int VIPLevel { get; set; } //支持的VIP等级
        public string SourceCode { get; set; }
        public int Order { get; set; } //提取执行顺序


        public Script() { }
    }
}
