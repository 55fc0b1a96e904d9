/*
 * Static save, insert, delete and read operations for TMEvent records, each running on a
 * DAL.TMEvent made for that call, so no DAO or filter is shared between calls. Save chooses Update
 * or Insert from the event's ID, and Insert always adds a row.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Task.DAL;
using Obremex.Task.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obremex.Task.BLL.Dummy
{
    /// <summary>
    /// 事件
    /// </summary>
    public class TMEvent : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.TMEvent model)
        {
            DAL.TMEvent dao = new DAL.TMEvent();

            // An ID above zero marks a stored event: ID 30 is updated, ID 0 is inserted.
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
        public static bool Insert(Model.TMEvent model)
        {
            DAL.TMEvent dao = new DAL.TMEvent();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.TMEvent dao = new DAL.TMEvent();

            return dao.Delete(id);
        }

        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.TMEvent GetModel(int id)
        {
            DAL.TMEvent dao = new DAL.TMEvent();

            // The ID filter must precede GetModel so that only this event is read.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.TMEvent> GetAll()
        {
            DAL.TMEvent dao = new DAL.TMEvent();

            // Every event row is returned, since no filter is set.
            return dao.GetModels();
        }

    }
}
