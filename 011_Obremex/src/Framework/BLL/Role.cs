/*
 * Role queries that filter a new DAL.Role by group number; GetRootRoles passes "", the same value
 * as GetRoles' default.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL
{
    public class Role : Dummy.Role
    {
        public Role() { }


        /// <summary>
        /// 获取角色组
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <returns></returns>
        public static List<Model.Role> GetRoles(string groupNumber = "")
        {
            DAL.Role dal = new DAL.Role();
            dal.filter4GroupNumber(groupNumber);
            return dal.GetModels();
        }


        /// <summary>
        /// 获取根角色
        /// </summary>
        /// <returns></returns>
        public static List<Model.Role> GetRootRoles()
        {
            return GetRoles("");
        }
    }
}
