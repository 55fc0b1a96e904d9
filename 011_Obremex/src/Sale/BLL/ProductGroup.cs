/*
 * Sale product groups, with only the inherited operations and no members of their own.
 */
using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    public class ProductGroup : Dummy.ProductGroup
    {

    }
}
