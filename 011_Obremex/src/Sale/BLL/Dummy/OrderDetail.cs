/*
 * Thin static create, update, delete and read access to order details; each method builds its own
 * DAL.OrderDetail, sets at most an ID filter, and returns the DAL result as is.
 */
using System.Collections.Generic;
using Obremex.Sale.DAL;
using Obremex.CommonLib.Architecture;

namespace Obremex.Sale.BLL.Dummy
{

    public class OrderDetail : BLLObject
    {
        public static bool Save(Model.OrderDetail model)
        {
            DAL.OrderDetail dalModel = new DAL.OrderDetail();

            // An ID above zero means an existing row to update; zero or a negative ID means a new
            // row, so a model must keep its stored ID to avoid a second insert.
            if (model.ID > 0)
            {
                return dalModel.Update(model);
            }
            else
            {
                return dalModel.Insert(model);
            }
        }


        public static bool Insert(Model.OrderDetail model)
        {
            DAL.OrderDetail dalModel = new DAL.OrderDetail();
            return dalModel.Insert(model);
        }


        public static bool Delete(int id)
        {
            DAL.OrderDetail dalModel = new DAL.OrderDetail();
            return dalModel.Delete(id);
        }


        public static Model.OrderDetail GetModel(int id)
        {
            DAL.OrderDetail dalModel = new DAL.OrderDetail();
            dalModel.filter4ID(id);
            return dalModel.GetModel();
        }


        public static List<Model.OrderDetail> GetAll()
        {
            // No filter is set before GetModels, so nothing narrows the result.
            DAL.OrderDetail dalModel = new DAL.OrderDetail();
            return dalModel.GetModels();
        }

    } // end of class OrderDetail

}
