using System;
using Obremex.Task.Model.Dummy;

namespace Obremex.Task.Model
{
    /// <summary>
    /// 数据模型：事件
    /// </summary>
    [Serializable]
    public class TMEvent:Dummy.TMEvent
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TMEvent() : base() { }
    }
}
