/*
 * Looks up an organization by domain name and exposes its name or home page, returning an empty
 * string when no record matches.
 */
using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    /// <summary>
    /// 编写组织业务逻辑（代码生成）
    /// </summary>
    public class Orgnazition : Dummy.Orgnazition
    {
        public Orgnazition()
            : base()
        {

        }

        public static Model.Orgnazition getOwner(string domainName)
        {
            Obremex.Framework.DAL.Orgnazition orgDao = new Obremex.Framework.DAL.Orgnazition();
            // The domain filter must be set before GetModel on this same object. The two helpers
            // below treat a null result as meaning no match.
            orgDao.filter4Owner(domainName);
            return orgDao.GetModel();
        }

        public static string getOwnerName(string domainName)
        {
            Model.Orgnazition org = getOwner(domainName);
            if (org == null)
            {
                return "";
            }
                
            return org.Name;
        }

        public static string getOwnerHomePage(string domainName)
        {
            Model.Orgnazition org = getOwner(domainName);
            if (org == null)
            {
                return "";
            }

            return org.HomePage;
        }
    }
}
