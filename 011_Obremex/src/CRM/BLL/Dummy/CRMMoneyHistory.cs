/*
 * Static create, read, update and delete for money-history rows. Each method uses a separate
 * DAL.CRMMoneyHistory instance, so calls share no state.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMMoneyHistory : BLLObject
    {
        /// <summary>
        /// A positive ID routes to Update; zero or a negative ID routes to Insert.
        /// </summary>
        public static bool Save(Model.CRMMoneyHistory model)
        {
            DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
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
        /// Always inserts, whatever the ID holds.
        /// </summary>
        public static bool Insert(Model.CRMMoneyHistory model)
        {
            DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            return dal.Delete(id);
        }

        /// <summary>
        /// Sets only the ID filter before reading one model.
        /// </summary>
        public static Model.CRMMoneyHistory GetModel(int id)
        {
            DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// No condition is set, so the query is unfiltered.
        /// </summary>
        public static List<Model.CRMMoneyHistory> GetAll()
        {
            DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            return dal.GetModels();
        }
    }
}
