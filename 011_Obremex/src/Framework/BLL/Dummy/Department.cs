/*
 * Department records are saved, inserted, deleted and read through static methods that each build
 * a private DAL.Department object, call one operation on it and return its result as is. Each call
 * starts from a new object, so no lookup filter or other state carries over from earlier calls.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 编写部门业务逻辑（代码生成）
    /// </summary>
    public class Department : Obremex.CommonLib.Architecture.BLLObject
    {
        /// <summary>
        /// 通用方法：保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.Framework.Model.Department model)
        {
            Obremex.Framework.DAL.Department dao = new Obremex.Framework.DAL.Department();
            // Only a positive ID leads to Update; for example, ID 3 updates, while ID 0 or -1
            // inserts. A null model throws at this comparison.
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
        public static bool Insert(Obremex.Framework.Model.Department model)
        {
            Obremex.Framework.DAL.Department dao = new Obremex.Framework.DAL.Department();
            return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：删除
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Department dao = new Obremex.Framework.DAL.Department();
            // The DAL's bool is returned untouched, and this layer does not check first that the
            // ID exists.
            return dao.Delete(id);
        }

        /// <summary>
        /// 通用方法：获得单条记录
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static Obremex.Framework.Model.Department GetModel(int id)
        {
            Obremex.Framework.DAL.Department dao = new Obremex.Framework.DAL.Department();
            // The filter has to be applied before GetModel on this same object so that the fetch
            // targets the given ID.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 通用方法：获得所有记录
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.Framework.Model.Department> GetAll()
        {
            Obremex.Framework.DAL.Department dao = new Obremex.Framework.DAL.Department();
            return dao.GetModels();
        }
    }
}
