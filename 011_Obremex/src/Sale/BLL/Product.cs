/*
 * Adds a lookup of one Sale product by its number, read through a fresh DAL.Product with the
 * number filter set first.
 */
using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 产品，产品目录树
    /// </summary>
    public class Product : Dummy.Product
    {
        public static Model.Product getModel(string number)
        {
            DAL.Product dao = new DAL.Product();
            dao.filter4Number(number);
            return dao.GetModel();
        }

    }
}
