/*
 * Serializable concrete model classes built over the Dummy base types, where only RegexPattern
 * adds behavior. RegexPattern first picks the text a pattern should search from RangeType, then
 * extracts one match or all matches. It uses Tools.getOption for the regex options and logs match
 * errors rather than throwing them.
 */
using Obremex.CommonLib.Architecture;
using System;
using System.Collections.Generic;

namespace Obremex.Gather.Model
{
    [Serializable]
    public class BranchPage : Obremex.Gather.Model.Dummy.BranchPage
    {
    }

    [Serializable]
    public class FileEntity : Obremex.Gather.Model.Dummy.FileEntity
    {
    }

    [Serializable]
    public class LoopPage : Obremex.Gather.Model.Dummy.LoopPage
    {
    }

    [Serializable]
    public class RegexPattern : Obremex.Gather.Model.Dummy.RegexPattern
    {
        /// <summary>
        /// Returns the text this pattern should search, chosen by RangeType. A RangeType that is
        /// not one of the four fixed names is treated as the number of another pattern in the same
        /// rule; that pattern's own range content is computed and matched once.
        /// </summary>
        public string getRangeContent(string startUrl, string main_content, string page_content)
        {
            string input = "";

            switch (RangeType)
            {
                case "StartAndLoopContent":
                    // Loop page content is preferred, and the start page content is used only when
                    // it is empty, so an empty page_content with main_content "<html>" gives
                    // "<html>".
                    input = string.IsNullOrEmpty(page_content) ? main_content : page_content;
                    break;
                case "StartContent":
                    // A null main_content becomes "" here, so this case never yields null.
                    input = string.IsNullOrEmpty(main_content) ? "" : main_content;
                    break;
                case "LoopContent":
                    input = string.IsNullOrEmpty(page_content) ? "" : page_content;
                    break;
                case "StartUrl":
                    input = startUrl;
                    break;
                default:
                    //根据匹配模式
                    var retPattern = Obremex.Gather.BLL.RegexPattern.get_pattern_by_number(RuleId, RangeType);
                    // When no pattern is found for that number, the input stays "".
                    if (retPattern != null)
                    {
                        string input_content = retPattern.getRangeContent(startUrl, main_content,page_content);
                        input = retPattern.MatchOnce(input_content);
                    }
                    break;
            }
            return input;
        }

        public string MatchOnce(string content)
        {
            // With no regex but a default value, the default is returned without touching content.
            if (string.IsNullOrEmpty(this.Pattern) && !string.IsNullOrEmpty(this.DefaultValue))
                return this.DefaultValue;

            return Obremex.CommonLib.Util.RegexHelper.MatchOnce(content, this.Pattern, Tools.getOption(this.ResultSelect, this.MatchMode));

        }
        public List<string> Match(string content)
        {
            List<string> retList = new List<string>();
            // A pattern with no regex but a default value returns only the default without matching.
            if (string.IsNullOrEmpty(this.Pattern) && !string.IsNullOrEmpty(this.DefaultValue))
            {
                retList.Add(this.DefaultValue);
                return retList;
            }
            try
            {
                // "Last" and "First" keep at most one match, and "Last" gets the RightToLeft
                // option so Regex.Match finds the final occurrence. Any other value collects every
                // match.
                switch (this.ResultSelect)
                {
                    case "Last":
                    case "First":
                        {
                            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(content, this.Pattern, Tools.getOption(this.ResultSelect, this.MatchMode));
                            if (m.Success)
                            {
                                retList.Add(m.Value);
                            }
                            break;
                        }
                    default:
                        {
                            System.Text.RegularExpressions.MatchCollection mc = Obremex.CommonLib.Util.RegexHelper.Match(content, this.Pattern, Tools.getOption(this.ResultSelect, this.MatchMode));
                            foreach (System.Text.RegularExpressions.Match m in mc)
                            {
                                retList.Add(m.Value);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Regex errors are logged and the matches gathered so far are returned, so callers
                // see an empty or partial list instead of an exception.
                Obremex.CommonLib.App.Log.OutputException(ex);
            }

            return retList;
        }
    }

    [Serializable]
    public class RequestHeader : Obremex.Gather.Model.Dummy.RequestHeader
    {
    }

    [Serializable]
    public class ResultCache : Obremex.Gather.Model.Dummy.ResultCache
    {
    }
}
