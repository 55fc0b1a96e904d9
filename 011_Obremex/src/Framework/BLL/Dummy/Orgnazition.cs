/*
 * Saves, inserts, deletes and reads Orgnazition records through the Framework DAL class of the
 * same name. Every method makes a new DAL object, so a filter such as filter4ID affects only that
 * one query. Save picks update or insert from the model's ID, while Insert always inserts.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 产权单位
    /// </summary>
    public class Orgnazition : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 产权单位信息保存
        /// </summary>
        /// <param name="model">产权单位信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.Orgnazition model)
        {
            Obremex.Framework.DAL.Orgnazition d = new Obremex.Framework.DAL.Orgnazition();
            // A positive ID means a stored row: ID 12 goes to Update, while an unset int ID of 0,
            // or any negative ID, goes to Insert.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加产权单位
        /// </summary>
        /// <param name="model">产权单位信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.Orgnazition model)
        {
            Obremex.Framework.DAL.Orgnazition d = new Obremex.Framework.DAL.Orgnazition();
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除产权单位
        /// </summary>
        /// <param name="id">产权单位ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Orgnazition d = new Obremex.Framework.DAL.Orgnazition();
            // The id is not checked here, so for 0 or an id with no row the outcome is whatever
            // Delete returns.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取产权单位单个实体信息
        /// </summary>
        /// <param name="id">产权单位ID</param>
        /// <returns>产权单位实体信息</returns>
        public static Obremex.Framework.Model.Orgnazition GetModel(int id)
        {
            Obremex.Framework.DAL.Orgnazition d = new Obremex.Framework.DAL.Orgnazition();
            // The ID filter has to be set before GetModel runs, otherwise the query would not be
            // limited to this id.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有产权单位
        /// </summary>
        /// <returns>产权单位集合</returns>
        public static List<Obremex.Framework.Model.Orgnazition> GetAll()
        {
            Obremex.Framework.DAL.Orgnazition d = new Obremex.Framework.DAL.Orgnazition();
            // No filter is set on this DAL object, so GetModels reads every row.
            return d.GetModels();
        }

        #endregion


    }
}
