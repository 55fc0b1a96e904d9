/*
 * Checks how a gathering rule pulls data out of a page. The rule is stored and read back with
 * Rule.LoadCache. detach_data_groups splits the page into list groups, and detach_value reads the
 * fields of one item. The entities cap counts, the Python functions of the rule's script are
 * called by name, and scripts are trimmed to a VIP level. Stored rules rely on the shared database
 * of the db collection.
 */
using System.Collections.Generic;
using System.Linq;
using Obremex.Gather.BLL;
using Xunit;
using M = Obremex.Gather.Model;

namespace Gather.Tests
{
    /// <summary>Values out of a page with a stored rule: patterns, JavaScript run(x), Python.</summary>
    [Collection("db")]
    public class ExtractTests
    {
        [Fact]
        public void RuleDetachesItemsAndValuesFromAPage()
        {
            string url;
            string number = ShoeRule.Store(out url);
            M.Rule rule = Rule.LoadCache(number);
            string page = GatherDb.Data("list.html");

            // groups maps each group number to its result: a count for total, and lists for items
            // and first.
            var groups = rule.detach_data_groups(0, url, page, "", "");
            Assert.Equal(3, groups["total"]);
            var items = (List<string>)groups["items"];
            Assert.Equal(3, items.Count);
            Assert.Equal(new[] { "red shoe" }, (List<string>)groups["first"]);

            var values = rule.detach_value(items[0]);
            // The title comes back upper-cased, so the field rule transforms the matched text and
            // does not only cut it out.
            Assert.Equal("RED SHOE", values.GetValue("title"));
            Assert.Equal("12.50", values.GetValue("price"));
            Assert.Equal("http://img.shop.test/101.jpg", values.GetValue("photo"));
            Assert.Equal("photo", values.DownloadKey);

            // A trailing limit of 2 caps total below the page's 3, and naming items in the fifth
            // argument leaves that group out.
            Assert.Equal(2, rule.detach_data_groups(0, url, page, "", "", 2)["total"]);
            Assert.False(rule.detach_data_groups(0, url, page, "", "items").ContainsKey("items"));
            Assert.Equal(new[] { "shoes" }, new M.RegexPattern { DefaultValue = "shoes" }.Match(page));   // no pattern: the default alone
        }

        [Fact]
        public void EntitiesCutTheCountToTheLimitAndSkipBlankReplaceLines()
        {
            var rule = new M.Rule();
            rule.cacheListRegexPatternDataGroup.Add(new M.RegexPattern { Number = "total", Pattern = "count:(?<=共 )\\d+" });
            string page = "<p>共 7 件</p><span>¥12.50</span>";
            // The page states 7, and with a limit of 2 both entity kinds return 2.
            Assert.Equal("2", new Obremex.Gather.FileEntity().detach_values(rule, page, 2));
            Assert.Equal("2", new Obremex.Gather.SetEntity().detach_values(rule, page, 2));

            // replace rules typed one per line, the last one ended with a newline
            rule.cacheListRegexPatternDetachValue.Add(new M.RegexPattern { Number = "price", ResultSelect = "All", Pattern = "(?<=<span>).*?(?=</span>)", Replace = "¥\r\n" });
            // The span holds ¥12.50, and removing ¥ gives 12.50, with no effect from the empty
            // last line.
            Assert.Equal("12.50", rule.detach_value(page).GetValue("price"));
            rule.cacheListRegexPatternDataGroup[0].Pattern = "<span>";
            Assert.Contains("\"12.50\"", new Obremex.Gather.FileEntity().detach_values(rule, page));
            Assert.Contains("\"12.50\"", new Obremex.Gather.SetEntity().detach_values(rule, page));
        }

        [Fact]
        public void PythonScriptOfTheRuleRuns()
        {
            string url;
            M.Script script = Rule.LoadCache(ShoeRule.Store(out url)).getScriptsFromCache(0, "List").Single();
            string page = GatherDb.Data("list.html");

            // pyGet calls the named Python function on the page and converts its result to the
            // requested type.
            Assert.Equal(3, script.pyGet<List<string>>("get_pages", page).Count);
            var files = script.pyGet<List<Obremex.Gather.FileEntity>>("get_files", page);
            Assert.Equal(new[] { "red", "blue", "green" }, files.Select(f => f.Name));
            Assert.Equal("http://img.shop.test/102.jpg", files[1].Url);
            // Starting the text at green makes the script read the third item's price.
            Assert.Equal("30.00", script.detach_value("get_price", page.Substring(page.IndexOf("green"))));
            Assert.True(script.methodExist("get_files"));
            // An unknown function gives null instead of an exception.
            Assert.Null(script.pyGet<List<string>>("no_such_function", page));
        }

        [Fact]
        public void ScriptsAreCutToTheCallersVipLevel()
        {
            var rule = new M.Rule { Type = "Python" };
            string code = "a=1\n#trial_begin\ntrial_code\n#trial_end\n#vip1_begin\nvip1_code\n#vip1_end\n#vip2_begin\nvip2_code\n#vip2_end\n";
            rule.cacheListScript.Add(new M.Script { BizCode = "List", SourceCode = code });
            rule.cacheListScript.Add(new M.Script { BizCode = "List", SourceCode = "b=2", VIPLevel = 2 });

            string level0 = rule.getScriptsFromCache(0, "List").Single().SourceCode;
            string level1 = rule.getScriptsFromCache(1, "List").Single().SourceCode;
            var level2 = rule.getScriptsFromCache(2, "List");

            Assert.Equal(new[] { true, false, false }, new[] { "trial_code", "vip1_code", "vip2_code" }.Select(level0.Contains));
            Assert.Equal(new[] { false, true, false }, new[] { "trial_code", "vip1_code", "vip2_code" }.Select(level1.Contains));
            // At level 2 the trial section is cut out with its markers, leaving the blank line in
            // a=1\n\n, and both vip sections stay with their markers. The level-2 script joins at
            // level 2, while the Single calls show it is left out at levels 0 and 1.
            Assert.Equal(new[] { "a=1\n\n#vip1_begin\nvip1_code\n#vip1_end\n#vip2_begin\nvip2_code\n#vip2_end\n", "b=2" }, level2.Select(x => x.SourceCode));
            // Trimming works on copies, so the cached source stays unchanged.
            Assert.Equal(code, rule.cacheListScript[0].SourceCode);
            Assert.Empty(rule.getScriptsFromCache(2, "Other"));
        }
    }
}
