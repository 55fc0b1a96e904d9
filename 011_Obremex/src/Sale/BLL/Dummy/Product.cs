/*
 * Static product access that forwards to a new DAL.Product each time and returns its success flag
 * or models unchanged.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class Product : BLLObject
    {
        public static bool Save(Model.Product model)
        {
            DAL.Product dalModel = new DAL.Product();

            // A model with an ID greater than zero is updated; one with ID 0 or less is inserted.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.Product model)
        {
            DAL.Product dalModel = new DAL.Product();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.Product dalModel = new DAL.Product();
            return dalModel.Delete(id);
        }


        public static Model.Product GetModel(int id)
        {
            DAL.Product dalModel = new DAL.Product();
            // Only the ID filter is set, so GetModel reads the product with that ID.
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.Product> GetAll()
        {
            DAL.Product dalModel = new DAL.Product();
            return dalModel.GetModels();
        }

    } // end of class Product

}
