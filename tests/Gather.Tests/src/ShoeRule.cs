using System;
using Obremex.Gather.BLL;
using Xunit;
using M = Obremex.Gather.Model;

namespace Gather.Tests
{
    /// <summary>
    /// Stores a rule for the shop page data/list.html with its parts, through the BLL calls a rule editor
    /// makes; each call gives a new rule number and start URL.
    /// </summary>
    public static class ShoeRule
    {
        public static string Store(out string startUrl)
        {
            // A new number on every call, also inside the start URL, so that verify and Match find
            // only this rule.
            string number = "shoe" + Guid.NewGuid().ToString("N").Substring(0, 8);
            startUrl = "http://shop.test/" + number + "/list/shoes";
            var rule = new M.Rule { Number = number, Caption = "鞋子列表", Type = "Python", TestUrl = startUrl, LastUpdateTime = DateTime.Now, ShowOrder = 1 };
            Assert.True(Rule.Insert4Dev(rule));
            // The ID is assigned by the store and read back for the parts.
            int id = Rule.GetModel(number).ID;

            // Anchored only at the prefix, so query strings after the start URL still pass.
            Pattern(id, "verify", "VerifyInput", "StartUrl", "^http://shop\\.test/" + number + "/", 0);
            // SingleLine lets "." cross the line breaks inside one item.
            Pattern(id, "items", "DataGroup", "StartContent", "<li class=\"item\">.*?</li>", 1, p => p.MatchMode = "SingleLine");
            Pattern(id, "total", "DataGroup", "StartContent", "count:(?<=共 )\\d+", 2);
            // RangeType "items" makes this pattern run inside each item instead of the page.
            Pattern(id, "first", "DataGroup", "items", "(?<=<b>).*?(?=</b>)", 6);
            Pattern(id, "title", "DetachValue", "", "(?<=<b>).*?(?=</b>)", 3, p => p.JSCode = "function run(x) { return x.toUpperCase(); }");
            Pattern(id, "price", "DetachValue", "", "(?<=<span>).*?(?=</span>)", 4, p => p.Replace = "¥");
            Pattern(id, "photo", "DetachValue", "", "(?<=src=\")[^\"]+", 5, p => { p.IsNeedDownload = 1; p.JSCode = "function run(x) { return 'http:' + x; }"; });

            Assert.True(LoopPage.Insert(new M.LoopPage { RuleId = id, LoopDelay = 500, UrlFormat = startUrl + "?page={0}" }));
            Assert.True(RequestHeader.Insert(new M.RequestHeader { RuleId = id, Value = "Referer: http://shop.test/", Cookie = "lang=zh", Domain = "shop.test" }));
            Assert.True(BranchPage.Insert(new M.BranchPage { RuleId = id, Number = "detail", Caption = "详情", Type = "BranchPage", UrlFormat = "http://shop.test{0}" }));
            // rule.py supplies the functions that ExtractTests calls, such as get_pages, get_files
            // and get_price.
            Assert.True(Script.Insert(new M.Script { RuleId = id, Caption = "列表", ScriptLanguage = "Python", BizCode = "List", Action = "Search", SourceCode = GatherDb.Data("rule.py"), Order = 1 }));
            return number;
        }

        /// <summary>
        /// more sets the extra fields before the insert; every pattern selects "All".
        /// </summary>
        private static void Pattern(int ruleId, string number, string biz, string range, string pattern, int order, Action<M.RegexPattern> more = null)
        {
            var p = new M.RegexPattern { RuleId = ruleId, Number = number, Caption = number, BizType = biz, RangeType = range, ResultSelect = "All", Pattern = pattern, Order = order };
            more?.Invoke(p);
            Assert.True(RegexPattern.Insert(p));
        }
    }
}
