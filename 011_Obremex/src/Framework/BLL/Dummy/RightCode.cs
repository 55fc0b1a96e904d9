/*
 * Static pass-through methods for RightCode records, each backed by a new Framework RightCode DAL
 * object. Because the DAL object lives only for one call, filters set in GetModel cannot leak into
 * later queries. Save is the only method with a choice to make: it updates models with a positive
 * ID and inserts all others.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 系统产品权限码
    /// </summary>
    public class RightCode : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 系统产品权限码信息保存
        /// </summary>
        /// <param name="model">系统产品权限码信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.RightCode model)
        {
            Obremex.Framework.DAL.RightCode d = new Obremex.Framework.DAL.RightCode();
            // For example, a model read with ID 9 and then edited goes to Update, while a new
            // model whose ID is still 0 goes to Insert; a negative ID is also inserted.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加系统产品权限码
        /// </summary>
        /// <param name="model">系统产品权限码信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.RightCode model)
        {
            Obremex.Framework.DAL.RightCode d = new Obremex.Framework.DAL.RightCode();
            // Insert skips the ID test that Save makes.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除系统产品权限码
        /// </summary>
        /// <param name="id">系统产品权限码ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.RightCode d = new Obremex.Framework.DAL.RightCode();
            // Success or failure comes straight from the DAL; nothing is checked here first.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取系统产品权限码单个实体信息
        /// </summary>
        /// <param name="id">系统产品权限码ID</param>
        /// <returns>系统产品权限码实体信息</returns>
        public static Obremex.Framework.Model.RightCode GetModel(int id)
        {
            Obremex.Framework.DAL.RightCode d = new Obremex.Framework.DAL.RightCode();
            // The ID filter is set first, so GetModel looks up only this key.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有系统产品权限码
        /// </summary>
        /// <returns>系统产品权限码集合</returns>
        public static List<Obremex.Framework.Model.RightCode> GetAll()
        {
            Obremex.Framework.DAL.RightCode d = new Obremex.Framework.DAL.RightCode();
            // With no filter set on the DAL object, GetModels reads the whole table.
            return d.GetModels();
        }

        #endregion


    }
}
