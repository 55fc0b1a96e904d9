/*
 * Uses the generated ProductGroup access without changes.
 */
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class ProductGroup : Dummy.ProductGroup
    {
        public ProductGroup():base()
        {
        }
    }
}
