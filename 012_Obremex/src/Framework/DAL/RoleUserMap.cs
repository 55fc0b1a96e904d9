/*
 * Role-to-user mapping access with filters on one userId, on one roleId, or on several role IDs
 * passed as a single string to the inherited IN helper. The column names are written in lower
 * camel case here.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class RoleUserMap : Dummy.RoleUserMap
    {
        public RoleUserMap()
        {
        }

        /// <summary>
        /// 按UserId过滤查询
        /// </summary>
        public void filter4UserId(int userId)
        {
            appendIntWhere4Equal("userId", userId);
        }

        /// <summary>
        /// 按RoleId过滤查询
        /// </summary>
        public void filter4RoleId(int roleId)
        {
            appendIntWhere4Equal("roleId", roleId);
        }

        /// <summary>
        /// 按RoleIds过滤查询
        /// </summary>
        public void filter4RoleIds(string roleIds)
        {
            appendIntWhere4In("roleId", roleIds);
        }
    }
}
