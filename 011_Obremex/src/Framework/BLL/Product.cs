/*
 * Reads the Host field of a product record fetched by ID. Two helpers use the fixed IDs 1 and 2,
 * while getHost takes the ID from its caller.
 */
using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    //编写业务逻辑
    public class Product : Obremex.Framework.BLL.Dummy.Product
    {
        public Product()
            : base()
        {

        }

        public static string getCommonWebHost()
        {
            DAL.Product dao = new DAL.Product();
            dao.filter4ID(1);
            Model.Product product = dao.GetModel();
            // A missing record yields an empty string instead of null, so callers get a string in
            // every case.
            if (product == null)
            {
                return "";
            }
            return product.Host;
        }

        public static string getWebSiteHost()
        {
            DAL.Product dao = new DAL.Product();
            dao.filter4ID(2);
            Model.Product product = dao.GetModel();
            if (product == null)
            {
                return "";
            }
            return product.Host;
        }

        /// <summary>
        /// Same lookup as the two helpers above; for example, getHost(2) reads the same record as
        /// getWebSiteHost.
        /// </summary>
        public static string getHost(int productId)
        {
            DAL.Product dao = new DAL.Product();
            dao.filter4ID(productId);
            Model.Product product = dao.GetModel();
            if (product == null)
            {
                return "";
            }
            return product.Host;
        }

    }
}
