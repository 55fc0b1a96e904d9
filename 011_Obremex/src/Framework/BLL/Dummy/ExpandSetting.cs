/*
 * Expand setting records are handled by static wrappers that each create a new DAL.ExpandSetting
 * object, run one save, insert, delete or read on it and return what it gives back. Because every
 * call works on its own object, a filter set in GetModel cannot leak into GetAll or later calls.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 编写表单定制业务逻辑（代码生成）
    /// </summary>
    public class ExpandSetting : Obremex.CommonLib.Architecture.BLLObject
    {
        /// <summary>
        /// 通用方法：保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.Framework.Model.ExpandSetting model)
        {
            Obremex.Framework.DAL.ExpandSetting dao = new Obremex.Framework.DAL.ExpandSetting();
            // The branch depends only on the ID: ID 9 takes the Update path, while 0 or a negative
            // value takes the Insert path. A null model throws here.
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
        public static bool Insert(Obremex.Framework.Model.ExpandSetting model)
        {
            Obremex.Framework.DAL.ExpandSetting dao = new Obremex.Framework.DAL.ExpandSetting();
            // No ID check is made before this call, so even a model that already has ID 5 is
            // passed to Insert.
            return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：删除
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.ExpandSetting dao = new Obremex.Framework.DAL.ExpandSetting();
            return dao.Delete(id);
        }

        /// <summary>
        /// 通用方法：获得单条记录
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static Obremex.Framework.Model.ExpandSetting GetModel(int id)
        {
            Obremex.Framework.DAL.ExpandSetting dao = new Obremex.Framework.DAL.ExpandSetting();
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 通用方法：获得所有记录
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.Framework.Model.ExpandSetting> GetAll()
        {
            Obremex.Framework.DAL.ExpandSetting dao = new Obremex.Framework.DAL.ExpandSetting();
            // The fresh object has no filter set, so GetModels runs without any restriction from
            // this layer.
            return dao.GetModels();
        }
    }
}
