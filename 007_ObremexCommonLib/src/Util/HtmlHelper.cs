using System;
using System.Text.RegularExpressions;

namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// 网页文本处理：去掉 HTML 标记、还原 HTML 转义字符
    /// </summary>
    public class HtmlHelper
    {
        /// <summary>
        /// 去掉 HTML 标记（&lt;...&gt;），只留文字
        /// </summary>
        public static string removeHtmlCode(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            return Regex.Replace(html, "<[^>]*>", "").Trim();
        }

        /// <summary>
        /// HTML 转义字符（&amp;lt; &amp;quot; &amp;#39; ...）还原为字符
        /// </summary>
        public static string converHtmlCode(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            return System.Web.HttpUtility.HtmlDecode(html);
        }
    }
}
