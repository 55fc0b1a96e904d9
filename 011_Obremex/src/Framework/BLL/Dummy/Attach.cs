/*
 * Static pass-through layer for attachment records: each method creates its own DAL.Attach object,
 * calls the matching data operation on it and returns that result unchanged. No DAL object
 * outlives a call, so filter state set for one lookup never reaches another.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 编写附件上传业务逻辑（代码生成）
    /// </summary>
    public class Attach : Obremex.CommonLib.Architecture.BLLObject
    {
        /// <summary>
        /// 通用方法：保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.Framework.Model.Attach model)
        {
            Obremex.Framework.DAL.Attach dao = new Obremex.Framework.DAL.Attach();
            // The ID picks the operation: a model with ID 7 is sent to Update, while ID 0 or any
            // negative ID is sent to Insert. A null model throws at this check.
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
        public static bool Insert(Obremex.Framework.Model.Attach model)
        {
            Obremex.Framework.DAL.Attach dao = new Obremex.Framework.DAL.Attach();
            return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：删除
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Attach dao = new Obremex.Framework.DAL.Attach();
            return dao.Delete(id);
        }

        /// <summary>
        /// 通用方法：获得单条记录
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static Obremex.Framework.Model.Attach GetModel(int id)
        {
            Obremex.Framework.DAL.Attach dao = new Obremex.Framework.DAL.Attach();
            // The ID filter is set on this same object before GetModel, so the fetch that follows
            // is limited to that record.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 通用方法：获得所有记录
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.Framework.Model.Attach> GetAll()
        {
            Obremex.Framework.DAL.Attach dao = new Obremex.Framework.DAL.Attach();
            return dao.GetModels();
        }
    }
}
