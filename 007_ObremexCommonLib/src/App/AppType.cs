/*
 * Five application kinds; default(AppType) is WinForm, the zero value.
 */
namespace Obremex.CommonLib.App
{
    public enum AppType
    {
        WinForm,
        WebForm,
        Both,
        Root,
        Program
    }
}
