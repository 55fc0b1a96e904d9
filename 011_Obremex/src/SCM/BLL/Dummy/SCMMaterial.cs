/*
 * Static create, read, update and delete entry points for SCMMaterial records, each handed to a
 * DAL.SCMMaterial. Every method builds its own DAO, so a filter set in one call never carries into
 * another, and the class keeps no state between calls. Save chooses between Update and Insert from
 * the model's ID, while Insert always adds a row.
 */
using Obremex.CommonLib.Architecture;
using Obremex.SCM.DAL;
using Obremex.SCM.Model;
using System.Collections.Generic;

namespace Obremex.SCM.BLL.Dummy
{
    /// <summary>
    /// 物料编码
    /// </summary>
    public class SCMMaterial : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.SCMMaterial model)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();

            // An ID above zero marks a stored record: ID 15 goes to Update, while ID 0 or any
            // negative ID goes to Insert.
            if (model.ID > 0)
            {
                return dao.Update(model);
            }
            else
            {
                return dao.Insert(model);
            }
        }

        /// <summary>
        /// 插入，忽略ID
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Insert(Model.SCMMaterial model)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();

            return dao.Delete(id);
        }

        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.SCMMaterial GetModel(int id)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();

            // The ID filter is set before GetModel so that the read is narrowed to this ID.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.SCMMaterial> GetAll()
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();

            // No filter is set on this DAO, so every SCMMaterial row it reads is returned.
            return dao.GetModels();
        }

    }
}
