/*
 * Callback receiving a ThreadEvent stage and an untyped parameter object.
 */
namespace Obremex.CommonLib.App
{
    public delegate void EventCallbackFunction(ThreadEvent threadEvent, object param);
}
