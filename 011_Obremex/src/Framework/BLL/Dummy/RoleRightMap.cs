/*
 * Manages RoleRightMap rows, which link roles to rights, through static calls that each open a new
 * Framework RoleRightMap DAL object. Since every call has its own DAL object, the filter in
 * GetModel cannot affect any other query. Save splits on the model's ID between update and insert,
 * and the remaining methods forward to one DAL call each.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 角色与功能权限关系
    /// </summary>
    public class RoleRightMap : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 角色与功能权限关系信息保存
        /// </summary>
        /// <param name="model">角色与功能权限关系信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.RoleRightMap model)
        {
            Obremex.Framework.DAL.RoleRightMap d = new Obremex.Framework.DAL.RoleRightMap();
            // ID 4 goes to Update; ID 0, the default of an unset int, or a negative ID goes to
            // Insert, so an existing link must keep its ID to be updated rather than added again.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加角色与功能权限关系
        /// </summary>
        /// <param name="model">角色与功能权限关系信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.RoleRightMap model)
        {
            Obremex.Framework.DAL.RoleRightMap d = new Obremex.Framework.DAL.RoleRightMap();
            // There is no ID check here, so calling this with a stored model adds a new row.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除角色与功能权限关系
        /// </summary>
        /// <param name="id">角色与功能权限关系ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.RoleRightMap d = new Obremex.Framework.DAL.RoleRightMap();
            // The DAL's bool is returned unchanged, with the id passed as given.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取角色与功能权限关系单个实体信息
        /// </summary>
        /// <param name="id">角色与功能权限关系ID</param>
        /// <returns>角色与功能权限关系实体信息</returns>
        public static Obremex.Framework.Model.RoleRightMap GetModel(int id)
        {
            Obremex.Framework.DAL.RoleRightMap d = new Obremex.Framework.DAL.RoleRightMap();
            // The ID filter limits GetModel to this one link.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有角色与功能权限关系
        /// </summary>
        /// <returns>角色与功能权限关系集合</returns>
        public static List<Obremex.Framework.Model.RoleRightMap> GetAll()
        {
            Obremex.Framework.DAL.RoleRightMap d = new Obremex.Framework.DAL.RoleRightMap();
            // Every link row is read, since no filter is set.
            return d.GetModels();
        }

        #endregion


    }
}
