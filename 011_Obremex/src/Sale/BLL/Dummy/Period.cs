/*
 * Static pass-through access to period records: a new DAL.Period per call, an ID filter for single
 * reads, and the DAL's bool or model returned directly.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class Period : BLLObject
    {
        public static bool Save(Model.Period model)
        {
            DAL.Period dalModel = new DAL.Period();

            // Positive ID updates, anything else inserts; Insert below always inserts whatever the
            // ID.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.Period model)
        {
            DAL.Period dalModel = new DAL.Period();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.Period dalModel = new DAL.Period();
            return dalModel.Delete(id);
        }


        public static Model.Period GetModel(int id)
        {
            DAL.Period dalModel = new DAL.Period();
            // The ID filter is set before GetModel, which then reads the single period with that
            // ID.
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.Period> GetAll()
        {
            DAL.Period dalModel = new DAL.Period();
            return dalModel.GetModels();
        }

    } // end of class Period

}
