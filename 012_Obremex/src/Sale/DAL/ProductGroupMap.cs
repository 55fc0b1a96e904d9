/*
 * Adds to the generated ProductGroupMap access a single filter that passes GroupId to the base
 * integer where-builder.
 */
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class ProductGroupMap : Dummy.ProductGroupMap
    {
        public ProductGroupMap():base()
        {
        }

        public void filter4GroupId(int groupId)
        {
            this.appendIntWhere4Equal("GroupId", groupId);
        }
    }
}
