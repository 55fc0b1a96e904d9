/*
 * Holds a gather rule's cached extraction settings and applies them to fetched content. The lookup
 * methods read the cached regex patterns, branch pages and scripts, and filter them by business
 * type, range type, number or VIP level. getScriptsFromCache also cuts marked trial and VIP
 * regions out of script source. detach_data_groups splits page content into groups keyed by
 * pattern number, and detach_value builds one Entity from an entity block. In detach_value each
 * match passes through an optional JavaScript run function and then a line-based replace list,
 * using a script host that is created on first use and kept on the rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using MSScriptControl;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.Util;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// 配置规则对象
    /// </summary>
    [Serializable]
    public class Rule : Dummy.Rule
    {
        public DateTime cacheGenerateTime = DateTime.Now;
        public LoopPage cacheLoopPage = new LoopPage();
        public RequestHeader cacheRequestHeader = new RequestHeader();
        /// <summary>
        /// Three pattern lists with separate roles: the lookup methods search
        /// cacheListRegexPattern, detach_data_groups walks the data-group list and detach_value
        /// walks the detach-value list.
        /// </summary>
        public List<RegexPattern> cacheListRegexPattern = new List<RegexPattern>();
        public List<RegexPattern> cacheListRegexPatternDataGroup = new List<RegexPattern>();
        public List<RegexPattern> cacheListRegexPatternDetachValue = new List<RegexPattern>();
        public List<BranchPage> cacheListBranchPage = new List<BranchPage>();
        public List<Script> cacheListScript = new List<Script>();
        

        /// <summary>
        /// Sets the inherited text properties to empty strings and Price to 0, so a new rule starts
        /// with no null text.
        /// </summary>
        public Rule()
        {
            this.SettingPattern = "";
            this.Summary = "";
            this.Description = "";
            this.Price = 0;
        }

        /// <summary>
        /// Script host shared by every do_script call on this rule; do_script creates it when the
        /// property is null.
        /// </summary>
        public ScriptControl MSScriptControl { get; set; }

        /// <summary>
        /// Returns param unchanged when there is no script; otherwise calls the script's global run
        /// function with param as its only argument, turning a null result into an empty string and
        /// anything else into its ToString text.
        /// </summary>
        private string do_script(string script, string param)
        {
            if (string.IsNullOrEmpty(script))
                return param;

            if (this.MSScriptControl == null)
            {
                this.MSScriptControl = new ScriptControlClass();
                // Both settings are applied before any code is added to the host.
                this.MSScriptControl.UseSafeSubset = true;
                this.MSScriptControl.Language = "JavaScript";
            }
            // Added on every call, so run is the one of this pattern's script.
            this.MSScriptControl.AddCode(script);

            object[] objectArray = new object[] { param };
            object ret = this.MSScriptControl.Run("run", ref objectArray);
            if (ret == null)
                return "";

            return ret.ToString();
        }

        /// <summary>
        /// Returns input unchanged when there is no replace text; otherwise rules apply in order,
        /// each on the previous result, e.g. rules "a b" then "c" turn "abc" into "bbc" and then
        /// "bb".
        /// </summary>
        private string replace_value(string input, string replace)
        {
            if (string.IsNullOrEmpty(replace))
                return input;

            // Each line holds one rule, "old new" to replace or just "old" to delete. Carriage
            // returns are stripped, so CRLF text works. Lines with more than one space are
            // ignored, which means neither side can contain a space; blank lines are ignored too.
            string[] ss = replace.Split('\n');
            foreach (string s in ss)
            {
                string[] sss = s.Replace("\r", "").Split(' ');
                // A line that starts with a space gives an empty first token and is skipped.
                if (sss.Length == 0 || sss.Length > 2 || string.IsNullOrEmpty(sss[0]))
                    continue;
                if (sss.Length == 1)
                {
                    input = input.Replace(sss[0], "");
                    continue;
                }
                input = input.Replace(sss[0], sss[1]);
            }
            return input;
        }

        /// <summary>
        /// An empty bizType or rangeType matches every pattern, and patterns whose VIPLevel is
        /// above the caller's are left out; the result is a new list in cache order.
        /// </summary>
        public List<RegexPattern> getPatternsFromCache(int VIPLevel, string bizType = "", string rangeType = "")
        {
            List<RegexPattern> list = new List<RegexPattern>();
            foreach (RegexPattern bean in this.cacheListRegexPattern)
            {
                if (!string.IsNullOrEmpty(bizType) && bizType != bean.BizType)
                    continue;

                if (!string.IsNullOrEmpty(rangeType) && rangeType != bean.RangeType)
                    continue;

                if (bean.VIPLevel > VIPLevel)
                    continue;

                list.Add(bean);
            }
            return list;
        }

        /// <summary>
        /// Returns the cached instance itself, so changes made by the caller show up in later
        /// calls.
        /// </summary>
        public RequestHeader getRequestHeaderFromCache()
        {
            return this.cacheRequestHeader;
        }

        /// <summary>
        /// 删除试看区域代码
        /// </summary>
        private string remove_trialcode(string code)
        {
            // The marker prefix follows Type: "#" for Python, "//" for CSharp and any other value.
            string annotation = "";
            switch(this.Type)
            {
                case "CSharp":
                    annotation = "//";
                    break;

                case "Python":
                    annotation = "#";
                    break;

                default:
                    annotation = "//";
                    break;
            }

            // For Python this gives "#trial_begin.*?#trial_end"; the lazy quantifier pairs each
            // begin marker with the nearest end marker after it, and the markers are removed along
            // with the block.
            string pattern_trial = string.Format("{0}trial_begin.*?{0}trial_end", annotation);
            List<string> matches = RegexHelper.MatchStringSingleLine(code, pattern_trial);
            foreach(string match in matches)
            {
                if (string.IsNullOrEmpty(match))
                    continue;
                // string.Replace removes every copy of the matched text. Empty matches are skipped
                // because Replace throws when the old value is empty.
                code = code.Replace(match, "");
            }
            return code;
        }

        /// <summary>
        /// 删除指定VIP级别的代码
        /// </summary>
        private string remove_vipcode(string code, int vip_level)
        {
            string annotation = "";
            switch (this.Type)
            {
                case "CSharp":
                    annotation = "//";
                    break;

                case "Python":
                    annotation = "#";
                    break;

                default:
                    annotation = "//"; 
                    break;
            }

            // For CSharp and vip_level 2 this gives "//vip2_begin.*?//vip2_end".
            string pattern_vip = string.Format("{0}vip{1}_begin.*?{0}vip{1}_end", annotation, vip_level);
            MatchCollection matches = RegexHelper.MatchSingleLine(code, pattern_vip);
            foreach (Match match in matches)
            {
                string match_str = match.Value;
                if (string.IsNullOrEmpty(match_str))
                    continue;
                code = code.Replace(match_str, "");
            }
            return code;
        }

        /// <summary>
        /// Empty bizCode matches every script. Scripts above the caller's VIPLevel are dropped, and
        /// the rest have their source trimmed for that level.
        /// </summary>
        public List<Script> getScriptsFromCache(int VIPLevel, string bizCode = "")
        {
            List<Script> list = new List<Script>();
            foreach (Script bean in this.cacheListScript)
            {
                if (!string.IsNullOrEmpty(bizCode) && bizCode != bean.BizCode)
                    continue;

                if (bean.VIPLevel > VIPLevel)
                    continue;

                // Source edits go to the object returned by Clone; the cached bean's SourceCode is
                // never reassigned here.
                Script newScript = bean.Clone();
                // Trial sections stay in the source only for level 0 callers.
                if(VIPLevel > 0)
                    newScript.SourceCode = this.remove_trialcode(newScript.SourceCode);
                // Strips VIP blocks for each level above the caller's, up to 2: level 0 loses vip1
                // and vip2, level 1 loses vip2, and level 2 or higher loses nothing.
                for (int ii = (VIPLevel + 1); ii <= 2; ii++)
                    newScript.SourceCode = this.remove_vipcode(newScript.SourceCode, ii);

                list.Add(newScript);
            }
            return list;
        }

        /// <summary>
        /// Returns the first branch page whose Number matches exactly, or null.
        /// </summary>
        public BranchPage getBranchPageFromCache(string number)
        {
            foreach (BranchPage bean in this.cacheListBranchPage)
            {
                if (bean.Number == number)
                    return bean;
            }
            return null;
        }

        /// <summary>
        /// Empty arguments act as wildcards and VIPLevel is not checked; the first match in cache
        /// order wins, so with all three empty this returns the first pattern.
        /// </summary>
        public RegexPattern getPatternFromCache(string bizType, string rangeType, string number)
        {
            foreach (RegexPattern bean in this.cacheListRegexPattern)
            {
                if (!string.IsNullOrEmpty(bizType) && bizType != bean.BizType)
                    continue;

                if (!string.IsNullOrEmpty(rangeType) && rangeType != bean.RangeType)
                    continue;

                if (!string.IsNullOrEmpty(number) && number != bean.Number)
                    continue; 

                return bean;
            }
            return null;
        }

        /// <summary>
        /// Unlike getPatternFromCache, an empty number is compared as is rather than treated as a
        /// wildcard.
        /// </summary>
        public RegexPattern getPattern(string number)
        {
            foreach (RegexPattern bean in this.cacheListRegexPattern)
            {
                if (bean.Number == number)
                {
                    return bean;
                }
            }
            return null;
        }
        /// <summary>
        /// The result is keyed by pattern Number, and the value type depends on the pattern: a
        /// JArray for "json:", an int for "count:" and a List&lt;string&gt; otherwise. A later
        /// pattern with the same Number overwrites an earlier one.
        /// </summary>
        public Hashtable detach_data_groups(int VIPLevel, string startUrl, string main_content, string page_content, string filter, int detachCount = 9999999)
        {
            Hashtable table = new Hashtable();
            foreach (RegexPattern bean in this.cacheListRegexPatternDataGroup)
            {
                if (bean.VIPLevel > VIPLevel)
                    continue;

                string pattern = bean.Pattern;
                // filter is searched as plain text: the pattern is skipped when its Number appears
                // anywhere in it.
                if (filter.Contains(bean.Number))
                    continue;

                if (pattern.StartsWith("json:"))
                {
                    try
                    {
                        JObject jsonobj = JObject.Parse(main_content);
                        if (jsonobj != null)
                        {
                            // The text after the prefix names a top-level property of
                            // main_content; page_content is not used for JSON groups.
                            string key = pattern.Replace("json:", "");
                            JArray jarr = jsonobj[key] as JArray;
                            JArray new_jarr = new JArray();
                            // At most detachCount items are copied: with 5 items and detachCount
                            // 3, the loop breaks after adding the third.
                            int newCount = Math.Min(detachCount, jarr.Count);
                            if (jarr != null)
                            {
                                int ii = 1;
                                foreach (JToken jj in jarr)
                                {
                                    new_jarr.Add(jj);
                                    if (ii >= newCount)
                                        break;
                                    ii++;
                                }

                                if (table.ContainsKey(bean.Number))
                                {
                                    table[bean.Number] = new_jarr;
                                }
                                else
                                {
                                    table.Add(bean.Number, new_jarr);
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                    // An exception leaves this group out of the table. Prefixed patterns never
                    // reach the regex branch below.
                    continue;
                }

                if (pattern.StartsWith("count:"))
                {
                    try
                    {
                        int jcount = 0;
                        string key = pattern.Replace("count:", "");
                        // The key is a regex, and its first match in main_content is read as a
                        // number. No match or non-numeric text gives 0 through TryParse, and the
                        // value is then capped at detachCount.
                        string match = RegexHelper.MatchOnceMultiLine(main_content, key);

                        int.TryParse(match, out jcount);
                        jcount = Math.Min(detachCount, jcount);
                        if (table.ContainsKey(bean.Number))
                        {
                            table[bean.Number] = jcount;
                        }
                        else
                        {
                            table.Add(bean.Number, jcount);
                        }
                    }
                    catch (Exception) { }
                    continue;
                }

                List<string> list = new List<string>();
                // The pattern itself picks which text to search from the start URL, main content
                // and page content; empty matches are dropped.
                string content = bean.getRangeContent(startUrl, main_content, page_content);
                List<string> result = bean.Match(content);
                foreach (string item in result)
                {
                    string s = item;
                    if (string.IsNullOrEmpty(s))
                        continue;
                    list.Add(s);
                }
                if (table.ContainsKey(bean.Number))
                {
                    table[bean.Number] = list;
                }
                else
                {
                    table.Add(bean.Number, list);
                }
            }
            return table;
        }

        /// <summary>
        /// Returns null when no detach-value patterns are configured, rather than an empty entity.
        /// </summary>
        public Entity detach_value(string entity_block)
        {
            if (!(this.cacheListRegexPatternDetachValue.Count > 0))
                return null;

            Entity entity = new Entity();
            foreach (RegexPattern bean in this.cacheListRegexPatternDetachValue)
            {
                List<string> list = bean.Match(entity_block);
                foreach (string item in list)
                {
                    string match = item;
                    // Each match runs through the script first and the replace list second; an
                    // empty final result falls back to DefaultValue.
                    match = this.do_script(bean.JSCode, match);
                    string match2 = this.replace_value(match, bean.Replace);
                    if (string.IsNullOrEmpty(match2))
                    {
                        match2 = bean.DefaultValue;
                    }
                    entity.SetValue(bean.Number, match2);
                    // Only the first match is stored unless ResultSelect is "All"; with "All",
                    // SetValue is called once per match under the same Number.
                    if (bean.ResultSelect != "All")
                        break;
                }
                // Numbers of patterns flagged for download are collected with a trailing comma,
                // whether or not the pattern matched.
                if (bean.IsNeedDownload == (int)Needdownload.Yes)
                {
                    entity.DownloadKey = entity.DownloadKey + bean.Number + ",";
                }
            }
            // Trims the final comma, e.g. "3,7," becomes "3,7".
            if (entity.DownloadKey.Length > 0)
            {
                entity.DownloadKey = entity.DownloadKey.Substring(0, entity.DownloadKey.Length - 1);
            }
            return entity;
        }

    }
}
