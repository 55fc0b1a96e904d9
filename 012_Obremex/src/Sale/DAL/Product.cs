/*
 * Adds to the generated Product access a default sort on the bracketed Order column and a filter
 * on Number.
 */
using Obremex.CommonLib.Architecture.DAL;
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class Product : Dummy.Product
    {
        public Product():base()
        {
            this.setOrder("[Order]");
        }
        public void filter4Number(string number)
        {
            this.appendStringWhere4Equal("Number", number);
        }
    }
}
