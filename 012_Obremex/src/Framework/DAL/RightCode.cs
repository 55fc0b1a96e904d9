/*
 * Right-code access whose results are ordered by [Order] descending from construction on. It adds
 * exact-match filters on GroupNumber and on Number, unlike the prefix match used for category
 * numbers.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class RightCode : Dummy.RightCode
    {
        public RightCode()
        {
            appendOrder("[Order] desc");
        }

        /// <summary>
        /// 按分组号过滤
        /// </summary>
        /// <param name="groupNumber"></param>
        public void filter4GroupNumber(string groupNumber)
        {
            appendStringWhere4Equal("GroupNumber", groupNumber);
        }

        /// <summary>
        /// 按分类编码过滤
        /// </summary>
        public void filter4Number(string number)
        {
            appendStringWhere4Equal("Number", number);
        }
    }
}
