/*
 * Reads and writes Setting records through static methods, each built on its own new Framework
 * Setting DAL object. No DAL state is kept between calls, so the ID filter used in GetModel ends
 * with that call. Save checks the model's ID to choose between update and insert.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class Setting : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 系统设置信息保存
        /// </summary>
        /// <param name="model">系统设置信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.Setting model)
        {
            Obremex.Framework.DAL.Setting d = new Obremex.Framework.DAL.Setting();
            // ID 2 means an existing setting and is updated; an ID of 0 or less is inserted as a
            // new setting.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加系统设置
        /// </summary>
        /// <param name="model">系统设置信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.Setting model)
        {
            Obremex.Framework.DAL.Setting d = new Obremex.Framework.DAL.Setting();
            // This path never updates; it inserts even when the model has an ID.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除系统设置
        /// </summary>
        /// <param name="id">系统设置ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Setting d = new Obremex.Framework.DAL.Setting();
            // Delete's result is handed back as is.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取系统设置单个实体信息
        /// </summary>
        /// <param name="id">系统设置ID</param>
        /// <returns>系统设置实体信息</returns>
        public static Obremex.Framework.Model.Setting GetModel(int id)
        {
            Obremex.Framework.DAL.Setting d = new Obremex.Framework.DAL.Setting();
            // The lookup is narrowed to this ID before GetModel runs.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有系统设置
        /// </summary>
        /// <returns>系统设置集合</returns>
        public static List<Obremex.Framework.Model.Setting> GetAll()
        {
            Obremex.Framework.DAL.Setting d = new Obremex.Framework.DAL.Setting();
            // With no filter on the DAL object, every setting row is returned.
            return d.GetModels();
        }

        #endregion


    }
}
