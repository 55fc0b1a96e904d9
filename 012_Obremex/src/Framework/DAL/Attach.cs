/*
 * Extends the generated attachment accessor. The constructor loads the "Content" connection
 * string, and the two filters can be combined to narrow later reads to one BizCode and one BizId.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class Attach : Dummy.Attach
    {
        public Attach()
        {
            loadConnectString("Content");
        }

        /// <summary>
        /// 按BizCode过滤
        /// </summary>
        /// <param name="bizCode"></param>
        public void filter4BizCode(string bizCode)
        {
            appendStringWhere4Equal("BizCode", bizCode);
        }

        /// <summary>
        /// 按BizId过滤
        /// </summary>
        /// <param name="bizId"></param>
        public void filter4BizId(int bizId)
        {
            appendIntWhere4Equal("BizId", bizId);
        }
    }
}
