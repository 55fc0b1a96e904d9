/*
 * Business-layer Product object whose only added member is an empty constructor.
 */
using Obremex.OEM.Model;
using Obremex.OEM.DAL;
using Obremex.CommonLib.Architecture;
using Newtonsoft.Json;
using Obremex.OEM.DAL.Dummy;

namespace Obremex.OEM.BLL.Dummy
{
    public class Product:BLLObject
    {
        public Product()
        { }
    }
}
