using System.Web.UI;

namespace Obremex.Framework.UI.WebForm
{
    /// <summary>
    /// 用户页面基类（BaseManagerPage 的基类，页面通过 Request.QueryString 取参数）
    /// </summary>
    public class BaseUserPage : Page
    {
    }
}
