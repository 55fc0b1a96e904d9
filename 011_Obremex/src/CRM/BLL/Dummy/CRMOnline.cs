/*
 * Base create, read, update and delete for online-session rows, each on its own DAL.CRMOnline. The
 * derived CRMOnline adds token and login lookups beside these id-based members.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMOnline : BLLObject
    {
        /// <summary>
        /// Updates when ID is above zero; otherwise inserts a new row.
        /// </summary>
        public static bool Save(Model.CRMOnline model)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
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
        /// Inserts regardless of ID.
        /// </summary>
        public static bool Insert(Model.CRMOnline model)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            return dal.Delete(id);
        }

        public static Model.CRMOnline GetModel(int id)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// GetModels runs with no filter set.
        /// </summary>
        public static List<Model.CRMOnline> GetAll()
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            return dal.GetModels();
        }
    }
}
