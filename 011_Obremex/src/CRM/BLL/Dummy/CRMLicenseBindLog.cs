/*
 * Static create, read, update and delete for license bind log rows. Every method builds its own
 * DAL.CRMLicenseBindLog and keeps nothing between calls.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMLicenseBindLog : BLLObject
    {
        /// <summary>
        /// Picks update or insert from the ID: for example, ID 5 updates, while ID 0 inserts.
        /// </summary>
        public static bool Save(Model.CRMLicenseBindLog model)
        {
            DAL.CRMLicenseBindLog dal = new DAL.CRMLicenseBindLog();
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
        /// Inserts without looking at ID, unlike Save.
        /// </summary>
        public static bool Insert(Model.CRMLicenseBindLog model)
        {
            DAL.CRMLicenseBindLog dal = new DAL.CRMLicenseBindLog();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMLicenseBindLog dal = new DAL.CRMLicenseBindLog();
            return dal.Delete(id);
        }

        public static Model.CRMLicenseBindLog GetModel(int id)
        {
            DAL.CRMLicenseBindLog dal = new DAL.CRMLicenseBindLog();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// Returns whatever GetModels yields with no condition set.
        /// </summary>
        public static List<Model.CRMLicenseBindLog> GetAll()
        {
            DAL.CRMLicenseBindLog dal = new DAL.CRMLicenseBindLog();
            return dal.GetModels();
        }
    }
}
