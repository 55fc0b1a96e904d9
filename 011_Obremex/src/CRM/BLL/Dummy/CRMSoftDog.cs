/*
 * Static create, read, update and delete for dongle rows, each on a fresh DAL.CRMSoftDog. These
 * id-based members do not add the enabled filter that the derived queries apply.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMSoftDog : BLLObject
    {
        /// <summary>
        /// ID above zero means update; zero or less means insert.
        /// </summary>
        public static bool Save(Model.CRMSoftDog model)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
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
        /// Inserts without checking ID.
        /// </summary>
        public static bool Insert(Model.CRMSoftDog model)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            return dal.Delete(id);
        }

        public static Model.CRMSoftDog GetModel(int id)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// Returns rows whether enabled or not, since no filter is set.
        /// </summary>
        public static List<Model.CRMSoftDog> GetAll()
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            return dal.GetModels();
        }
    }
}
