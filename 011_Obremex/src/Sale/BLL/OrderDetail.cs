using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 订单明细
    /// </summary>
    public class OrderDetail : Dummy.OrderDetail
    {

    }
}
