/*
 * Guards task creation against near-duplicates and fetches the first task of a given type and
 * status. NewTask calls isIn first and reaches the DAL insert only when no task exists with the
 * same type, title, poster and a close post time.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Task.DAL;
using Obremex.Task.Model;
using System;

namespace Obremex.Task.BLL
{
    /// <summary>
    /// 任务
    /// </summary>
    public class TMTask : Dummy.TMTask
    {
        /// <summary>
        /// 是否已存在同类型、同标题、同发布人、发布时间相近的任务
        /// </summary>
        public static bool isIn(string type, string title, int posterId, DateTime postTime)
        {
            DAL.TMTask dao = new DAL.TMTask();
            dao.filter4Type(type);
            dao.filter4Title(title);
            dao.filter4PosterId(posterId);
            // The second argument, 5, sets how far from postTime a stored task may lie and still
            // count as the same; its unit is set by the DAL.
            dao.filter4PosterTime(postTime, 5);
            return dao.HasRecord();
        }

        /// <summary>
        /// 新建任务，已存在则不插入
        /// </summary>
        public static bool NewTask(Model.TMTask entity)
        {
            if (isIn(entity.Type, entity.Title, entity.PosterId, entity.PostTime))
            {
                // False here means a duplicate exists, which callers see the same way as a failed
                // insert.
                return false;
            }
            return new DAL.TMTask().NewTask(entity);
        }

        /// <summary>
        /// 按发布时间获取第一个任务
        /// </summary>
        public static Model.TMTask QueryFirstTask(string type, string status)
        {
            DAL.TMTask dao = new DAL.TMTask();
            // Ordering by PostTime decides which of the matching tasks GetModel returns.
            dao.appendOrder("PostTime");
            dao.filter4Status(status);
            dao.filter4Type(type);
            return dao.GetModel();
        }
    }
}
