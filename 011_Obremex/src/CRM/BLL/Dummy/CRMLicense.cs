/*
 * Static create, read, update and delete for license rows. Each method uses a fresh DAL.CRMLicense
 * instance, so no state is shared between calls.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMLicense : BLLObject
    {
        /// <summary>
        /// Chooses the write by ID: a positive value updates, while zero or a negative value
        /// inserts a new row.
        /// </summary>
        public static bool Save(Model.CRMLicense model)
        {
            DAL.CRMLicense dal = new DAL.CRMLicense();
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
        /// Skips the ID check and always inserts.
        /// </summary>
        public static bool Insert(Model.CRMLicense model)
        {
            DAL.CRMLicense dal = new DAL.CRMLicense();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMLicense dal = new DAL.CRMLicense();
            return dal.Delete(id);
        }

        public static Model.CRMLicense GetModel(int id)
        {
            DAL.CRMLicense dal = new DAL.CRMLicense();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// No filter is applied before GetModels.
        /// </summary>
        public static List<Model.CRMLicense> GetAll()
        {
            DAL.CRMLicense dal = new DAL.CRMLicense();
            return dal.GetModels();
        }
    }
}
