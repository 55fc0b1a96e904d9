/*
 * Static wrapper that saves, inserts, deletes and reads price settings, creating a new
 * DAL.PriceSetting per call so filters never leak from one call into the next.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class PriceSetting : BLLObject
    {
        public static bool Save(Model.PriceSetting model)
        {
            DAL.PriceSetting dalModel = new DAL.PriceSetting();

            // The choice rests only on ID: 0 or below inserts, above 0 updates, so a model with an
            // ID set is never inserted by Save.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.PriceSetting model)
        {
            DAL.PriceSetting dalModel = new DAL.PriceSetting();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.PriceSetting dalModel = new DAL.PriceSetting();
            return dalModel.Delete(id);
        }


        public static Model.PriceSetting GetModel(int id)
        {
            DAL.PriceSetting dalModel = new DAL.PriceSetting();
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.PriceSetting> GetAll()
        {
            // GetModels runs with no filter set, so no condition limits the price settings
            // returned.
            DAL.PriceSetting dalModel = new DAL.PriceSetting();
            return dalModel.GetModels();
        }

    } // end of class PriceSetting

}
