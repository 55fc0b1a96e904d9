/*
 * Static save, insert, delete and read operations for Dictionary records, each made through a
 * DAL.Dictionary created for that call alone, so no filter or state carries over between calls.
 * Save looks at the ID to choose between Update and Insert, and Insert adds a row whatever the ID.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Sys.DAL;
using Obremex.Sys.Model;
using System.Collections.Generic;

namespace Obremex.Sys.BLL.Dummy
{
    /// <summary>
    /// PM_类型字典
    /// </summary>
    public class Dictionary : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.Dictionary model)
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            // A positive ID means the entry already exists: ID 5 is updated, while ID 0 or a
            // negative ID is inserted.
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
        public static bool Insert(Model.Dictionary model)
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            return dao.Delete(id);
        }
        
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.Dictionary GetModel(int id)
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            // The ID filter goes on before GetModel, so the read returns only this entry.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.Dictionary> GetAll()
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            // No filter is applied, so every dictionary row is returned.
            return dao.GetModels();
        }

    }
}
