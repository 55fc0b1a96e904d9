/*
 * Static create, read, update and delete for trade orders, each on its own DAL.CRMTradeOrder. The
 * derived Recharge depends on Save here to write the order.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMTradeOrder : BLLObject
    {
        /// <summary>
        /// A positive ID updates an existing order; zero or a negative ID inserts a new one.
        /// </summary>
        public static bool Save(Model.CRMTradeOrder model)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            if (model.ID > 0)
            {
                return dal.Update(model);
            }
            else
            {
                return dal.Insert(model);
            }
        }

        /// <summary>
        /// Inserts regardless of ID, unlike Save.
        /// </summary>
        public static bool Insert(Model.CRMTradeOrder model)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            return dal.Delete(id);
        }

        public static Model.CRMTradeOrder GetModel(int id)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// No condition is set before GetModels.
        /// </summary>
        public static List<Model.CRMTradeOrder> GetAll()
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            return dal.GetModels();
        }
    }
}
