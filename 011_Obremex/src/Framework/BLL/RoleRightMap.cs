/*
 * Manages role-to-right-code mappings. getBelongRightCodes turns role IDs into the quoted,
 * comma-separated right-code numbers that Menu.queryMenu filters on. The other methods test one
 * mapping or delete mappings by role, by right code or by both, loading matching rows and deleting
 * each by its ID.
 */
using System;

namespace Obremex.Framework.BLL
{
    public class RoleRightMap : Dummy.RoleRightMap
    {
        public RoleRightMap() { }


        /// <summary>
        /// 获取角色ID返回所有的权限，以逗号分隔，如果没有，则返回空字符串
        /// </summary>
        /// <param name="roleIDs">角色ID，逗号分隔</param>
        /// <returns></returns>
        public static string getBelongRightCodes(string roleIDs)
        {
            // roleIDs is the comma-separated string from RoleUserMap.getBelongRoleIDs; a null or
            // empty value returns "" before any query runs.
            if (string.IsNullOrEmpty(roleIDs))
            {
                return "";
            }
            else
            {
                string rightCodeNumbers = "";
                DAL.RoleRightMap dalRoleRightMap = new DAL.RoleRightMap();
                dalRoleRightMap.filter4RoleIDs(roleIDs);
                foreach (Model.RoleRightMap itemMap in dalRoleRightMap.GetModels())
                {
                    // Each mapping costs one further RightCode lookup by ID, and mappings whose
                    // right code is not found are skipped.
                    Model.RightCode modelRightCode = Dummy.RightCode.GetModel(itemMap.RightCodeID);
                    if (modelRightCode != null)
                    {
                        // Numbers A and B'C become "'A','B''C',", and the trailing comma is
                        // dropped below; a null Number becomes ''.
                        rightCodeNumbers = rightCodeNumbers
                                + "'" + (modelRightCode.Number == null ? null : modelRightCode.Number.Replace("'", "''")) + "',";
                    }
                }

                if (rightCodeNumbers.Length > 0)
                {
                    return rightCodeNumbers.Substring(0, rightCodeNumbers.Length - 1);
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// 判断是否已经与角色进行映射
        /// </summary>
        /// <param name="rightCodeId"></param>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool isMap(Int32 rightCodeId, int roleId)
        {
            DAL.RoleRightMap dal = new DAL.RoleRightMap();
            dal.filter4RightCodeId(rightCodeId);
            dal.filter4RoleId(roleId);
            return dal.HasRecord();
        }


        /// <summary>
        /// 解除映射，返回true则成功，返回false则失败
        /// </summary>
        /// <param name="rightCodeId">操作码</param>
        /// <param name="roleId">角色ID</param>
        /// <returns></returns>
        public static bool removeMap(Int32 rightCodeId, int roleId)
        {
            DAL.RoleRightMap dal = new DAL.RoleRightMap();
            dal.filter4RightCodeId(rightCodeId);
            dal.filter4RoleId(roleId);
            // The first failed Delete returns false at once: rows already deleted stay deleted and
            // later ones are left; no matching rows returns true.
            foreach (Model.RoleRightMap model in dal.GetModels())
            {
                if (Dummy.RoleRightMap.Delete(model.ID) == false)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// 解除与指定角色的所有映射
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool DeleteForRole(int roleId)
        {
            DAL.RoleRightMap dal = new DAL.RoleRightMap();
            dal.filter4RoleId(roleId);
            // Same stop-at-first-failure loop as removeMap, over every mapping of the role.
            foreach (Model.RoleRightMap model in dal.GetModels())
            {
                if (Dummy.RoleRightMap.Delete(model.ID) == false)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 解除与指定操作的所有映射
        /// </summary>
        /// <param name="rightCodeId"></param>
        /// <returns></returns>
        public static bool DeleteForRightCode(int rightCodeId)
        {
            DAL.RoleRightMap dal = new DAL.RoleRightMap();
            dal.filter4RightCodeId(rightCodeId);
            // Same loop again, over every mapping that uses this right code.
            foreach (Model.RoleRightMap model in dal.GetModels())
            {
                if (Dummy.RoleRightMap.Delete(model.ID) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
