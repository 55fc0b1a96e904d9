/*
 * Forwards save, insert, delete and lookups for category records to a new DAL.Category object
 * created in each call, and hands back its result unchanged. No filters or objects are shared
 * between calls, so the methods can be called in any order without affecting each other.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 编写栏目业务逻辑（代码生成）
    /// </summary>
    public class Category : Obremex.CommonLib.Architecture.BLLObject
    {
        /// <summary>
        /// 通用方法：保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.Framework.Model.Category model)
        {
            Obremex.Framework.DAL.Category dao = new Obremex.Framework.DAL.Category();
            // A positive ID means update and anything else means insert; for example, ID 12
            // updates and ID 0 inserts. A null model throws here.
            if (model.ID > 0)
                return dao.Update(model);
            else
                return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：插入
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Insert(Obremex.Framework.Model.Category model)
        {
            // Unlike Save, no ID check is made here, so a model with ID 5 is still passed to
            // Insert.
            Obremex.Framework.DAL.Category dao = new Obremex.Framework.DAL.Category();
            return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：删除
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Category dao = new Obremex.Framework.DAL.Category();
            return dao.Delete(id);
        }

        /// <summary>
        /// 通用方法：获得单条记录
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static Obremex.Framework.Model.Category GetModel(int id)
        {
            Obremex.Framework.DAL.Category dao = new Obremex.Framework.DAL.Category();
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 通用方法：获得所有记录
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.Framework.Model.Category> GetAll()
        {
            // No filter is set on this fresh object before GetModels runs.
            Obremex.Framework.DAL.Category dao = new Obremex.Framework.DAL.Category();
            return dao.GetModels();
        }
    }
}
