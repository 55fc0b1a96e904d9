/*
 * Callback taking one untyped object parameter and returning a bool.
 */
namespace Obremex.CommonLib.App
{
    public delegate bool ExecuteCallbackFunction(object param);
}
