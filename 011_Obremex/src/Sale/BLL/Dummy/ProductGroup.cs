/*
 * Static access to product groups, each call creating a DAL.ProductGroup, optionally filtering by
 * ID, and passing the DAL's bool or models straight back.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class ProductGroup : BLLObject
    {
        public static bool Save(Model.ProductGroup model)
        {
            DAL.ProductGroup dalModel = new DAL.ProductGroup();

            // Save picks Update for an ID above zero and Insert otherwise, while Insert always
            // inserts, even for a model whose ID is already set.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.ProductGroup model)
        {
            DAL.ProductGroup dalModel = new DAL.ProductGroup();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.ProductGroup dalModel = new DAL.ProductGroup();
            return dalModel.Delete(id);
        }


        public static Model.ProductGroup GetModel(int id)
        {
            DAL.ProductGroup dalModel = new DAL.ProductGroup();
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.ProductGroup> GetAll()
        {
            // No filter precedes GetModels here, so every group the query yields is returned.
            DAL.ProductGroup dalModel = new DAL.ProductGroup();
            return dalModel.GetModels();
        }

    } // end of class ProductGroup

}
