/*
 * Static save, insert, delete and read operations for Order records, each running on its own
 * DAL.Order, so no filter or state is shared between calls. Save picks Update or Insert from the
 * order's ID, and Insert adds a row whatever the ID holds.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using System.Collections.Generic;
using System.Linq;

namespace Obremex.Sale.BLL.Dummy
{
    /// <summary>
    /// 订单
    /// </summary>
    public class Order : BLLObject
    {
        /// <summary>
        /// 保存记录
        /// </summary>
        /// <returns></returns>
        public static bool Save(Model.Order model)
        {
            DAL.Order dao = new DAL.Order();

            // An ID above zero means the order is stored already: ID 21 is updated, ID 0 is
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
        public static bool Insert(Model.Order model)
        {
            DAL.Order dao = new DAL.Order();

            return dao.Insert(model);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            DAL.Order dao = new DAL.Order();

            return dao.Delete(id);
        }

        /// <summary>
        /// 根据ID获取Model
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Model.Order GetModel(int id)
        {
            DAL.Order dao = new DAL.Order();

            // Filtering by ID before the read narrows GetModel to this order.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<Model.Order> GetAll()
        {
            DAL.Order dao = new DAL.Order();

            // Every order row is returned because no filter is set.
            return dao.GetModels();
        }

    }
}
