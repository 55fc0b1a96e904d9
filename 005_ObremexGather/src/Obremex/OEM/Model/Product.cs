/*
 * Serializable product model that adds nothing to its base class.
 */
using System;
using System.Runtime;

namespace Obremex.OEM.Model
{
    [Serializable]
    public class Product : Dummy.Product
    {
        public Product() { }
    }
}
