/*
 * Static save, insert, delete and read operations for Sale Module records, each carried out by a
 * new DAL.Module. Since no DAO outlives its call, filters never mix between calls. Save routes on
 * the model's ID, while Insert always adds a row.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using System.Collections.Generic;

namespace Obremex.Sale.BLL.Dummy
{
    /// <summary>
    /// 模块
    /// </summary>
    public class Module : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.Module model)
        {
            DAL.Module dao = new DAL.Module();

            // ID 9 is taken as an existing row and updated; ID 0 or below is inserted.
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
        public static bool Insert(Model.Module model)
        {
            DAL.Module dao = new DAL.Module();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.Module dao = new DAL.Module();

            return dao.Delete(id);
        }

        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.Module GetModel(int id)
        {
            DAL.Module dao = new DAL.Module();

            // The ID filter must be on the DAO before GetModel runs, so that only this module is
            // read.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.Module> GetAll()
        {
            DAL.Module dao = new DAL.Module();

            // With no filter applied, every module row is returned.
            return dao.GetModels();
        }

    }
}
