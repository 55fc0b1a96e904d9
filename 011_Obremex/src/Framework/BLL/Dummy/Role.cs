/*
 * Role records are saved, inserted, deleted and read through static methods, each of which creates
 * a fresh Framework Role DAL object. Nothing is shared between calls, so the filter set in
 * GetModel applies to that lookup alone. Save's ID test decides between update and insert.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 角色
    /// </summary>
    public class Role : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 角色信息保存
        /// </summary>
        /// <param name="model">角色信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.Role model)
        {
            Obremex.Framework.DAL.Role d = new Obremex.Framework.DAL.Role();
            // A model with ID greater than 0 counts as stored and is updated; with ID 0 or less it
            // is inserted, so ID 3 updates and ID 0 inserts.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="model">角色信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.Role model)
        {
            Obremex.Framework.DAL.Role d = new Obremex.Framework.DAL.Role();
            // This inserts without looking at the ID at all.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="id">角色ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Role d = new Obremex.Framework.DAL.Role();
            // The bool from the DAL is passed back as the result.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取角色单个实体信息
        /// </summary>
        /// <param name="id">角色ID</param>
        /// <returns>角色实体信息</returns>
        public static Obremex.Framework.Model.Role GetModel(int id)
        {
            Obremex.Framework.DAL.Role d = new Obremex.Framework.DAL.Role();
            // Filtering by ID before GetModel makes the read target a single role.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有角色
        /// </summary>
        /// <returns>角色集合</returns>
        public static List<Obremex.Framework.Model.Role> GetAll()
        {
            Obremex.Framework.DAL.Role d = new Obremex.Framework.DAL.Role();
            // No filter is applied, so every role comes back.
            return d.GetModels();
        }

        #endregion


    }
}
