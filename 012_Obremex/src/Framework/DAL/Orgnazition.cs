/*
 * Organization access with one added filter, which passes DomainName and the value to the
 * inherited LIKE helper with LikeMode.Both.
 */
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.Framework.DAL
{
    public class Orgnazition : Dummy.Orgnazition
    {
        public Orgnazition()
        {
        }

        /// <summary>
        /// 过滤域名
        /// </summary>
        /// <param name="domainName">域名</param>
        public void filter4Owner(string domainName)
        {
            appendStringWhere4Like("DomainName", domainName, LikeMode.Both);
        }
    }
}
