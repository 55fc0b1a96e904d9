/*
 * Role access that adds one exact-match filter on GroupNumber; the empty constructor keeps the
 * inherited setup.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class Role : Dummy.Role
    {
        public Role()
        {
        }

        /// <summary>
        /// 按GroupNumber过滤查询
        /// </summary>
        public void filter4GroupNumber(string groupNumber)
        {
            appendStringWhere4Equal("GroupNumber", groupNumber);
        }
    }
}
