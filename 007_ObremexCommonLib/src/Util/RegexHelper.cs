using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// Static wrappers around Regex. Pattern errors are logged together with both inputs and are
    /// never rethrown.
    /// </summary>
    public class  RegexHelper
    {
        /// <summary>
        /// 获取内容中符合正则表达式的第一个匹配串,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static string MatchOnce(string content, string pattern, 
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            // Empty or null content gives "" before the pattern is looked at.
            if (string.IsNullOrEmpty(content))
            {
                return "";
            }
            if (string.IsNullOrEmpty(pattern))
            {
                // An empty pattern returns the content as it is, without trimming.
                return content;
            }
            string result = "";
            try
            {
                // An invalid pattern throws here. It is logged and the method returns "".
                Match m = Regex.Match(content, pattern, options);
                if (m.Success)
                {
                    result = m.Value;
                }
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo(content);
                App.Log.OutputInfo(pattern);
            }
            // The match is trimmed, so a match of " ab " gives "ab". DetachOnce removes this
            // trimmed text, not the raw match.
            return result.Trim();
        }

        /// <summary>
        /// 获取内容中符合正则表达式的第一个匹配串,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Multiline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static string MatchOnceMultiLine(string content, string pattern)
        {
            return MatchOnce(content, pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }

        public static string MatchOnceSingleLine(string content, string pattern)
        {
            return MatchOnce(content, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// 获取内容中符合正则表达式的所有匹配串,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static MatchCollection Match(string content, string pattern,
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            if (string.IsNullOrEmpty(content))
            {
                content = "";
            }
            if (string.IsNullOrEmpty(pattern))
            {
                // With Singleline, ".*" matches the whole content and then an empty match at the
                // end.
                pattern = ".*";
            }
            MatchCollection ms = null;
            try
            {
                // Only errors raised while building the regex are caught here. The collection is
                // filled lazily as callers enumerate it.
                ms = Regex.Matches(content, pattern, options);
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo(content);
                App.Log.OutputInfo(pattern);
            }
            // Null when the pattern failed, so callers must check before enumerating.
            return ms;
        }

        public static MatchCollection MatchSingleLine(string content, string pattern)
        {
            return Match(content, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }


        /// <summary>
        /// 获取内容中符合正则表达式的所有匹配串,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Multiline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static MatchCollection MatchMultiLine(string content, string pattern)
        {
            return Match(content, pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }

        /// <summary>
        /// 获取所有匹配串的文本,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        public static List<string> MatchStringSingleLine(string content, string pattern)
        {
            List<string> list = new List<string>();
            MatchCollection ms = MatchSingleLine(content, pattern);
            if (ms == null)
            {
                return list;
            }
            foreach (Match m in ms)
            {
                list.Add(m.Value);
            }
            return list;
        }

        /// <summary>
        /// 第一个匹配串转为整数,无匹配或不是整数时为0
        /// </summary>
        public static int MatchInt(string content, string pattern)
        {
            int v = 0;
            int.TryParse(MatchOnce(content, pattern), out v);
            return v;
        }

        /// <summary>
        /// 替换所有匹配串,表达式错误时返回原内容
        /// </summary>
        public static string Replace(string content, string pattern, string replacement,
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(pattern))
            {
                return content;
            }
            try
            {
                return Regex.Replace(content, pattern, replacement, options);
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo(pattern);
            }
            return content;
        }

        /// <summary>
        /// 是否包含匹配,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static bool HasMatch(string content, string pattern, 
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            // False for empty content, an empty pattern or an invalid pattern. Callers cannot tell
            // these cases apart.
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            if (string.IsNullOrEmpty(pattern))
            {
                return false;
            }
            try
            {
                return Regex.IsMatch(content, pattern, options);
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo(content);
                App.Log.OutputInfo(pattern);
            }
            return false;
        }

        /// <summary>
        /// 匹配一次,并剥离,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static string DetachOnce(ref string content, string pattern,
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            string matched = MatchOnce(content, pattern, options);
            if (!string.IsNullOrEmpty(matched))
            {
                // Only the first match is removed, taken at its own position. For example, "x1x1"
                // with pattern "x1" becomes "x1". An empty pattern matches the whole content, which
                // leaves content as "".
                if (string.IsNullOrEmpty(pattern))
                {
                    content = "";
                }
                else
                {
                    Match m = Regex.Match(content, pattern, options);
                    content = content.Remove(m.Index + m.Value.IndexOf(matched, StringComparison.Ordinal), matched.Length);
                }
            }
            return matched;
        }

        /// <summary>
        /// 匹配所有,并剥离,匹配方式为RegexOptions.IgnoreCase | RegexOptions.Singleline
        /// </summary>
        /// <param name="content"></param>
        /// <param name="pattern"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static MatchCollection Detach(ref string content, string pattern, 
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline)
        {
            // Matches are taken from the content before anything is removed. Each match's text is
            // then removed everywhere, so a later duplicate has nothing left to remove.
            MatchCollection ms = Match(content, pattern, options);
            if (ms == null)
            {
                // Null means the pattern failed, and content is left unchanged.
                return ms;
            }
            foreach (Match m in ms)
            {
                if (!string.IsNullOrEmpty(m.Value))
                {
                    content = content.Replace(m.Value, "");
                }
            }
            return ms;
        }

    }
}
