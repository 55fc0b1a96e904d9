/*
 * Keeps track of which roles a user holds. getBelongRoleIDs builds the comma-separated role ID
 * list that RoleRightMap.getBelongRightCodes consumes, while isMap, removeMap and DeleteForRole
 * test or delete user-role rows.
 */
namespace Obremex.Framework.BLL
{
    public class RoleUserMap : Dummy.RoleUserMap
    {
        public RoleUserMap() { }


        /// <summary>
        /// 获取逗号分隔的角色ID,无角色则返回空白字符串
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns></returns>
        public static string getBelongRoleIDs(int userID)
        {
            string strBelongRoleId = "";
            DAL.RoleUserMap dalRoleUserMap = new DAL.RoleUserMap();
            dalRoleUserMap.filter4UserId(userID);
            foreach (Model.RoleUserMap itemMap in dalRoleUserMap.GetModels())
            {
                // Every ID gets a trailing comma, which is removed at the end: roles 2 and 5 give
                // "2,5", and a user with no mappings gets "", which getBelongRightCodes turns into
                // no right codes.
                strBelongRoleId = strBelongRoleId 
                                        + itemMap.RoleID.ToString() + ",";
            }

            if (strBelongRoleId.Length > 0)
            {
                return strBelongRoleId.Substring(0, strBelongRoleId.Length - 1);
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// 判断是否已经映射
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool isMap(int userId, int roleId)
        {
            DAL.RoleUserMap dal = new DAL.RoleUserMap();
            dal.filter4UserId(userId);
            dal.filter4RoleId(roleId);
            return dal.HasRecord();
        }


        /// <summary>
        /// 解除映射
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool removeMap(int userId, int roleId)
        {
            DAL.RoleUserMap dal = new DAL.RoleUserMap();
            dal.filter4UserId(userId);
            dal.filter4RoleId(roleId);
            // Each matching row is deleted by its own ID, so duplicate user-role pairs are all
            // removed; the first failed Delete returns false and earlier deletions stay.
            foreach (Model.RoleUserMap model in dal.GetModels())
            {
                if (Dummy.RoleUserMap.Delete(model.ID) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 删除指定角色的所有映射
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool DeleteForRole(int roleId)
        {
            DAL.RoleUserMap dal = new DAL.RoleUserMap();
            dal.filter4RoleId(roleId);
            // Clears the role from all users under the same stop-at-first-failure rule; a role
            // with no users returns true.
            foreach (Model.RoleUserMap model in dal.GetModels())
            {
                if (Dummy.RoleUserMap.Delete(model.ID) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
