using System;
using System.Security.Permissions;
using Obremex.Task.Model.Dummy;

namespace Obremex.Task.Model
{
    /// <summary>
    /// 数据模型：任务
    /// </summary>
    [Serializable]
    public class TMTask:Dummy.TMTask
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TMTask() : base() { }
    }
}
