/*
 * Resolves the products of a group in two steps. It reads the group's map rows ordered by
 * ProductId and joins their product IDs into a comma-separated string. It then loads those
 * products through BLLObject.getDTByIDs and converts the table with DT2Model.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;
using Obremex.Framework.Model;

namespace Obremex.Sale.BLL
{
    public class ProductGroupMap : Dummy.ProductGroupMap
    {
        public static List<Model.Product> getProducts(int groupId)
        {
            var daoMap = new DAL.ProductGroupMap();
            daoMap.filter4GroupId(groupId);
            daoMap.setOrder("ProductId");
            var models = daoMap.GetModels();
            // make ids string.
            string ids = "";
            foreach (Model.ProductGroupMap model in models)
            {
                ids += model.ProductId.ToString() + ",";
            }
            // Maps for products 2 and 5 give "2,5," trimmed to "2,5"; an empty group skips the
            // trim and passes an empty string on.
            if (!string.IsNullOrEmpty(ids))
            {
                ids = string.Format("{0}", ids.Substring(0, ids.Length - 1));
            }
            // get DT by ids
            var dt = BLLObject.getDTByIDs<DAL.Product>(ids, "");
            // get models by dt
            return new DAL.Product().DT2Model(dt);
        }
    }
}
