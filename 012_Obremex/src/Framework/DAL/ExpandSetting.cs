using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    /// <summary>
    /// Extended setting data access on the "Content" connection. Filters can be combined.
    /// </summary>
    public class ExpandSetting : Dummy.ExpandSetting
    {
        public ExpandSetting()
        {
            loadConnectString("Content");
        }

        /// <summary>
        /// 按 AttributeKey 过滤查询
        /// </summary>
        /// <param name="attributeKey"></param>
        public void filter4AttributeKey(string attributeKey)
        {
            // Matches exactly one attribute key.
            appendStringWhere4Equal("AttributeKey", attributeKey);
        }

        /// <summary>
        /// 按 BizID 过滤查询
        /// </summary>
        /// <param name="bizId"></param>
        public void filter4BizID(int bizId)
        {
            // Limits results to a single business record id.
            appendIntWhere4Equal("BizID", bizId);
        }
    }
}
