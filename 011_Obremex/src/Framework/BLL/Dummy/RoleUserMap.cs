/*
 * Handles RoleUserMap rows through static wrappers around the Framework RoleUserMap DAL, creating
 * a new DAL object for each call. Filters therefore live only as long as one call, as in GetModel.
 * Save decides between update and insert from the ID, while Insert, Delete, GetModel and GetAll
 * forward directly to the DAL.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 角色功能权限授予记录
    /// </summary>
    public class RoleUserMap : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 角色功能权限授予记录信息保存
        /// </summary>
        /// <param name="model">角色功能权限授予记录信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.RoleUserMap model)
        {
            Obremex.Framework.DAL.RoleUserMap d = new Obremex.Framework.DAL.RoleUserMap();
            // A positive ID marks an existing row: ID 15 goes to Update, while ID 0 or below goes
            // to Insert. A stored model whose ID was reset to 0 would be inserted as a second row.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加角色功能权限授予记录
        /// </summary>
        /// <param name="model">角色功能权限授予记录信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.RoleUserMap model)
        {
            Obremex.Framework.DAL.RoleUserMap d = new Obremex.Framework.DAL.RoleUserMap();
            // This always inserts, whatever ID the model carries.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除角色功能权限授予记录
        /// </summary>
        /// <param name="id">角色功能权限授予记录ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.RoleUserMap d = new Obremex.Framework.DAL.RoleUserMap();
            // No validation of the id happens before the DAL call.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取角色功能权限授予记录单个实体信息
        /// </summary>
        /// <param name="id">角色功能权限授予记录ID</param>
        /// <returns>角色功能权限授予记录实体信息</returns>
        public static Obremex.Framework.Model.RoleUserMap GetModel(int id)
        {
            Obremex.Framework.DAL.RoleUserMap d = new Obremex.Framework.DAL.RoleUserMap();
            // Setting the ID filter first restricts GetModel to a single row.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有角色功能权限授予记录
        /// </summary>
        /// <returns>角色功能权限授予记录集合</returns>
        public static List<Obremex.Framework.Model.RoleUserMap> GetAll()
        {
            Obremex.Framework.DAL.RoleUserMap d = new Obremex.Framework.DAL.RoleUserMap();
            // The DAL object has no filter, so all grant rows are returned.
            return d.GetModels();
        }

        #endregion


    }
}
