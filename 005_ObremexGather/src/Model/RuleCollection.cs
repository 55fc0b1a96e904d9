using System;
using System.Collections.Generic;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// 一个分类下可用的规则（PPDownloader GetUsableRules 返回的一项）
    /// </summary>
    [Serializable]
    public class RuleCollection
    {
        /// <summary>
        /// 规则分类（Name、Number）
        /// </summary>
        public Obremex.Framework.Model.Category category { get; set; }
        /// <summary>
        /// 分类下的规则
        /// </summary>
        public List<Rule> rules { get; set; }
    }
}
