/*
 * Reads extension settings identified by an attribute key together with a business ID. Each method
 * builds a new DAL.ExpandSetting query with both filters, and getValue adds an empty-string
 * fallback on top of getModel.
 */
namespace Obremex.Framework.BLL
{
    public class ExpandSetting : Dummy.ExpandSetting
    {
        public ExpandSetting() { }


        /// <summary>
        /// 是否存在该条记录
        /// </summary>
        /// <param name="attributeKey"></param>
        /// <param name="bizID"></param>
        /// <returns></returns>
        public static bool hasRecord(string attributeKey, int bizId)
        {
            var dal = new DAL.ExpandSetting();
            dal.filter4AttributeKey(attributeKey);
            dal.filter4BizID(bizId);
            return dal.HasRecord();
        }


        /// <summary>
        /// 获取Model
        /// </summary>
        /// <param name="attributeKey"></param>
        /// <param name="bizId"></param>
        /// <returns></returns>
        public static Model.ExpandSetting getModel(string attributeKey, int bizId)
        {
            // Same filters as hasRecord, but the single model is returned, and getValue treats a
            // null result as missing.
            var dal = new DAL.ExpandSetting();
            dal.filter4AttributeKey(attributeKey);
            dal.filter4BizID(bizId);
            return dal.GetModel();
        }


        /// <summary>
        /// 获取数值,如果没有则返回空白字符串
        /// </summary>
        /// <param name="attributeKey"></param>
        /// <param name="bizId"></param>
        /// <returns></returns>
        public static string getValue(string attributeKey, int bizId)
        {
            var m = getModel(attributeKey, bizId);
            if (m == null)
            {
                return "";
            }
            else
            {
                // A found row whose Value is null still returns null; only a missing row is turned
                // into "".
                return m.Value;
            }
        }
    }
}
