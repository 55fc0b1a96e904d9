/*
 * Static save, insert, delete and read operations for ExpandAttribute records, each done through a
 * DAL.ExpandAttribute built inside the call. Because the DAO is local to each method, filters
 * cannot leak from one request into the next. Save takes the update path for records with an ID
 * and the insert path for new ones.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Sys.DAL;
using Obremex.Sys.Model;
using System.Collections.Generic;

namespace Obremex.Sys.BLL.Dummy
{
    /// <summary>
    /// PM_扩展属性
    /// </summary>
    public class ExpandAttribute : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.ExpandAttribute model)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();

            // ID 11 counts as an existing attribute and is updated; ID 0 or anything below is
            // inserted.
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
        public static bool Insert(Model.ExpandAttribute model)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();

            return dao.Delete(id);
        }
        
        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.ExpandAttribute GetModel(int id)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();

            // Setting the ID filter before GetModel restricts the read to this attribute.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.ExpandAttribute> GetAll()
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();

            // With no filter set, every attribute row comes back.
            return dao.GetModels();
        }

    }
}
