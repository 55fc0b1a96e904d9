/*
 * Static create, read, update and delete for score-history rows. Each method uses a new
 * DAL.CRMScoreHistory, and the derived class adds filtered queries.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System.Collections.Generic;

namespace Obremex.CRM.BLL.Dummy
{
    public class CRMScoreHistory : BLLObject
    {
        /// <summary>
        /// A positive ID updates the stored row; zero or a negative ID inserts.
        /// </summary>
        public static bool Save(Model.CRMScoreHistory model)
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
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
        /// Always inserts, bypassing the ID check in Save.
        /// </summary>
        public static bool Insert(Model.CRMScoreHistory model)
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
            return dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
            return dal.Delete(id);
        }

        public static Model.CRMScoreHistory GetModel(int id)
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
            dal.filter4ID(id);
            return dal.GetModel();
        }

        /// <summary>
        /// Reads through a DAL with no conditions, unlike the derived getModels.
        /// </summary>
        public static List<Model.CRMScoreHistory> GetAll()
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
            return dal.GetModels();
        }
    }
}
