/*
 * Static save, insert, delete and read operations for TMTask records, each running on a DAL.TMTask
 * created inside the call, so no filter crosses from one call into another. Save takes its update
 * or insert path from the task's ID.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Task.DAL;
using Obremex.Task.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obremex.Task.BLL.Dummy
{
    /// <summary>
    /// 任务
    /// </summary>
    public class TMTask : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.TMTask model)
        {
            DAL.TMTask dao = new DAL.TMTask();

            // A positive ID means the task exists: ID 12 is updated, while ID 0 or a negative ID
            // is inserted.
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
        public static bool Insert(Model.TMTask model)
        {
            DAL.TMTask dao = new DAL.TMTask();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.TMTask dao = new DAL.TMTask();

            return dao.Delete(id);
        }

        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.TMTask GetModel(int id)
        {
            DAL.TMTask dao = new DAL.TMTask();

            // Filtering by ID first narrows GetModel to this one task.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.TMTask> GetAll()
        {
            DAL.TMTask dao = new DAL.TMTask();

            // No filter is applied, so every task row is returned.
            return dao.GetModels();
        }

    }
}
