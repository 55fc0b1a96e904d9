using System;

namespace Obremex.Task.Model.Dummy
{
    /// <summary>
    /// 数据模型：任务
    /// </summary>
    [Serializable]
    public class TMTask : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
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
        /// 发布人
        /// </summary>
        public int PosterId { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PostTime { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 执行人（未接受时为空）
        /// </summary>
        public int PerformerId { get; set; }
        /// <summary>
        /// 接受时间（未接受时为空）
        /// </summary>
        public DateTime AcceptTime { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TMTask()
            : base()
        {
        }
    }
}
