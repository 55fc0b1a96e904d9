/*
 * Static create, read, update and delete for feedback rows. Each method uses a new DAL.CRMFeedback
 * and shares nothing with the others.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMFeedback : BLLObject
    {
        /// <summary>
        /// Chooses the write by ID: a positive value updates the existing row, while zero or below
        /// inserts.
        /// </summary>
        public static bool Save(Model.CRMFeedback model)
        {
            DAL.CRMFeedback dal = new DAL.CRMFeedback();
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
        /// Always inserts, even if ID is already positive.
        /// </summary>
        public static bool Insert(Model.CRMFeedback model)
        {
            DAL.CRMFeedback dal = new DAL.CRMFeedback();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMFeedback dal = new DAL.CRMFeedback();
            return dal.Delete(id);
        }

        public static Model.CRMFeedback GetModel(int id)
        {
            DAL.CRMFeedback dal = new DAL.CRMFeedback();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// Fetches through a DAL with no conditions set.
        /// </summary>
        public static List<Model.CRMFeedback> GetAll()
        {
            DAL.CRMFeedback dal = new DAL.CRMFeedback();
            return dal.GetModels();
        }
    }
}
