// Obremex.CRM.BLL.Utility is only imported (using ...;) by CRMLicense, CRMLicenseBindLog and
// CRMMoneyHistory; nothing is taken from it. A using compiles only when the namespace holds a type.
namespace Obremex.CRM.BLL.Utility
{
    /// <summary>Obremex.CRM.BLL.Utility：只被引用（using），没有类型被使用</summary>
    internal static class NamespaceDoc { }
}
