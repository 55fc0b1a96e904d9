/*
 * Uses the generated OrderDetail access unchanged, adding no filters or sort.
 */
using Obremex.Sale.DAL.Dummy;
using Obremex.Sale.Model;

namespace Obremex.Sale.DAL
{
    public class OrderDetail : Dummy.OrderDetail
    {
        public OrderDetail():base()
        {
        }

    }
}
