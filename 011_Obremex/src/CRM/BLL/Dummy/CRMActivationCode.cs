/*
 * Static create, read, update and delete for activation codes. Each method creates its own
 * DAL.CRMActivationCode, so no state carries over between calls.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMActivationCode : BLLObject
    {
        public static bool Save(Model.CRMActivationCode model)
        {
            DAL.CRMActivationCode dal = new DAL.CRMActivationCode();
            // An ID above zero is treated as an existing row and updated; zero or a negative ID is
            // inserted as new.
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
        /// Inserts regardless of the model's ID, unlike Save.
        /// </summary>
        public static bool Insert(Model.CRMActivationCode model)
        {
            DAL.CRMActivationCode dal = new DAL.CRMActivationCode();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMActivationCode dal = new DAL.CRMActivationCode();
            return dal.Delete(id);
        }

        public static Model.CRMActivationCode GetModel(int id)
        {
            DAL.CRMActivationCode dal = new DAL.CRMActivationCode();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// No condition is set, so GetModels runs on an unfiltered DAL.
        /// </summary>
        public static List<Model.CRMActivationCode> GetAll()
        {
            DAL.CRMActivationCode dal = new DAL.CRMActivationCode();
            return dal.GetModels();
        }
    }
}
