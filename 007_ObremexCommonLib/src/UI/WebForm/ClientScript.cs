/*
 * Declares a class with only a parameterless constructor that does nothing.
 */
using System.Web;
using System.Web.UI;

namespace Obremex.CommonLib.UI.WebForm
{
    /// <summary>
    /// Js脚本应用
    /// </summary>
    public class ClientScript
    {
        public ClientScript()
        {
        }
    }
}
