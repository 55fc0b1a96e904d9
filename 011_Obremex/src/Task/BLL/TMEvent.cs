using Obremex.CommonLib.Architecture;
using Obremex.Task.DAL;
using Obremex.Task.Model;

namespace Obremex.Task.BLL
{
    /// <summary>
    /// 事件
    /// </summary>
    public class TMEvent : Dummy.TMEvent
    {

    }
}
