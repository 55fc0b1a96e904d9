using System;

namespace Obremex.Task.Model.Dummy
{
    /// <summary>
    /// 数据模型：事件
    /// </summary>
    [Serializable]
    public class TMEvent : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 所属任务
        /// </summary>
        public int TaskId { get; set; }
        /// <summary>
        /// 发布人
        /// </summary>
        public int PosterId { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PostTime { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 参数1
        /// </summary>
        public string Param1 { get; set; }
        /// <summary>
        /// 参数2
        /// </summary>
        public string Param2 { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TMEvent()
            : base()
        {
        }
    }
}
