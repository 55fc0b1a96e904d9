/*
 * Adds to the generated Serial access a sort on the bracketed Order column and filters by
 * ProductId and Number.
 */
using Obremex.CommonLib.Architecture.DAL;
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class Serial : Dummy.Serial
    {
        public Serial():base()
        {
            // Order is bracketed as a T-SQL reserved word.
            this.setOrder("[Order]");
        }

        public void filter4ProductId(int productId)
        {
            this.appendIntWhere4Equal("ProductId", productId);
        }
        public void filter4Number(string number)
        {
            this.appendStringWhere4Equal("Number", number);
        }
    }
}
