/*
 * Stages passed to EventCallbackFunction; default(ThreadEvent) is Create, at zero.
 */
namespace Obremex.CommonLib.App
{
    public enum ThreadEvent
    {
        Create,
        Start,
        Execute,
        Over,
        Clear
    }
}
