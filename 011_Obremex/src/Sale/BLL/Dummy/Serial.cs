/*
 * Static serial-record access that forwards every call to a new DAL.Serial and returns its result,
 * with an ID filter used only by GetModel.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class Serial : BLLObject
    {
        public static bool Save(Model.Serial model)
        {
            DAL.Serial dalModel = new DAL.Serial();

            // Update is chosen for a positive ID and Insert for zero or below.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.Serial model)
        {
            DAL.Serial dalModel = new DAL.Serial();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.Serial dalModel = new DAL.Serial();
            return dalModel.Delete(id);
        }


        public static Model.Serial GetModel(int id)
        {
            DAL.Serial dalModel = new DAL.Serial();
            // The ID filter narrows the query to one serial before GetModel reads it.
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.Serial> GetAll()
        {
            DAL.Serial dalModel = new DAL.Serial();
            return dalModel.GetModels();
        }

    } // end of class Serial

}
