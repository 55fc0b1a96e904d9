/*
 * Product access with no added members; all behavior is inherited.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    public class Product : Dummy.Product
    {
        public Product()
        {

        }
    }
}
