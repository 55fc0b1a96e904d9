/*
 * Exposes the dummy Product's properties unchanged under the model namespace, adding only an empty
 * constructor.
 */
using System;
using Obremex.CommonLib.Architecture;
using Obremex.OEM.Model.Dummy;
using Obremex.CommonLib.Extension;

namespace Obremex.OEM.Model
{
    [Serializable]
    public class Product : Dummy.Product
    {
        #region Constructors
        public Product()
        {
        }
        #endregion
    }
}
