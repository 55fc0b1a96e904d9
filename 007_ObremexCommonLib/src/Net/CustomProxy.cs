using System.Net;
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 自定义代理：config.xml 中 ProxyType=Custom 时使用，地址取 ProxyAddress（host:port）
    /// </summary>
    public class CustomProxy
    {
        public static IWebProxy CreateInstance()
        {
            string address = Global.config.getValue("ProxyAddress");
            // A null proxy makes the request connect directly.
            if (string.IsNullOrEmpty(address))
                return null;
            return new WebProxy("http://" + address + "/");
        }
    }
}
