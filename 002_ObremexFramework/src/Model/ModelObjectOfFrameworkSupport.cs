/*
 * Concrete model types named by the DAL and BLL. They only extend the Dummy classes, and they
 * repeat [Serializable] because that attribute is not inherited.
 */
using System;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// Model：ModuleScript
    /// </summary>
    [Serializable]
    public class ModuleScript : Dummy.ModuleScript
    {
        public ModuleScript()
        {

        }
    }

    /// <summary>
    /// Model：OEMProduct
    /// </summary>
    [Serializable]
    public class OEMProduct : Dummy.OEMProduct
    {
        public OEMProduct()
        {

        }
    }
}
