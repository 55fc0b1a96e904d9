/*
 * Looks up the serials of a product, either by product ID or through a product number that is
 * first resolved to a product. getIdByNumber reports -1 when no serial matches.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 序列
    /// </summary>
    public class Serial : Dummy.Serial
    {
        public static List<Model.Serial> getModelsByProductId(int productId)
        {
            DAL.Serial dao = new DAL.Serial();
            dao.filter4ProductId(productId);
            return dao.GetModels();
        }

        public static Model.Serial getModel(int productId, string number)
        {
            DAL.Serial dao = new DAL.Serial();
            // The number and product filters share one DAO, so the read is narrowed by both.
            dao.filter4Number(number);
            dao.filter4ProductId(productId);
            return dao.GetModel();
        }

        public static Model.Serial getModel(string productNumber,string number)
        {
            // The product number is resolved to a product ID first; an unknown product returns
            // null before any serial query runs.
            DAL.Product dao = new DAL.Product();
            dao.filter4Number(productNumber);
            Model.Product productModel = dao.GetModel();
            if (productModel == null)
                return null;

            return getModel(productModel.ID, number);
        }


        public static int getIdByNumber(int productId, string number)
        {
            DAL.Serial dao = new DAL.Serial();
            dao.filter4Number(number);
            dao.filter4ProductId(productId);
            Model.Serial model = dao.GetModel();
            // A missing serial gives -1 instead of null; for example, an unknown number under
            // product 3 returns -1.
            if (model == null)
            {
                return -1;
            }
            return model.ID;
        }
    }
}
