/*
 * Role-to-right mapping access. Filters narrow reads by one RoleID, by several role IDs given as a
 * single string to the inherited IN helper, or by one RightCodeID. These calls can be combined
 * before a query.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class RoleRightMap : Dummy.RoleRightMap
    {
        public RoleRightMap()
        {
        }

        /// <summary>
        /// 按RoleIDs过滤查询
        /// </summary>
        public void filter4RoleIDs(string roleIDs)
        {
            appendIntWhere4In("RoleID", roleIDs);
        }

        /// <summary>
        /// 按RoleId过滤查询
        /// </summary>
        public void filter4RoleId(int roleId)
        {
            appendIntWhere4Equal("RoleID", roleId);
        }

        /// <summary>
        /// 按 RightCodeId 过滤查询
        /// </summary>
        /// <param name="rightCodeId"></param>
        public void filter4RightCodeId(int rightCodeId)
        {
            appendIntWhere4Equal("RightCodeID", rightCodeId);
        }
    }
}
