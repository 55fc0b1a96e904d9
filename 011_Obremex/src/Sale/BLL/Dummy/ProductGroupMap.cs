/*
 * Static access to product-group mapping rows: each call creates a new DAL.ProductGroupMap,
 * narrows single reads by ID, and returns the DAL's outcome without further checks.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class ProductGroupMap : BLLObject
    {
        public static bool Save(Model.ProductGroupMap model)
        {
            DAL.ProductGroupMap dalModel = new DAL.ProductGroupMap();

            // An ID greater than zero is updated in place; an ID of zero or less is inserted as a
            // new mapping.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.ProductGroupMap model)
        {
            DAL.ProductGroupMap dalModel = new DAL.ProductGroupMap();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            // Deletes one mapping by its own ID and returns the DAL's success flag; the groups or
            // products it links are not passed here.
            DAL.ProductGroupMap dalModel = new DAL.ProductGroupMap();
            return dalModel.Delete(id);
        }


        public static Model.ProductGroupMap GetModel(int id)
        {
            DAL.ProductGroupMap dalModel = new DAL.ProductGroupMap();
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.ProductGroupMap> GetAll()
        {
            DAL.ProductGroupMap dalModel = new DAL.ProductGroupMap();
            return dalModel.GetModels();
        }

    } // end of class ProductGroupMap

}
