using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMFeedback : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string MainBody { get; set; }
        /// <summary>
        /// 发布者ID
        /// </summary>
        public int PostUserId { get; set; }
        /// <summary>
        /// 发布者登录名
        /// </summary>
        public string PostUserLoginName { get; set; }
        /// <summary>
        /// 发布日期
        /// </summary>
        public DateTime PostTime { get; set; }
        /// <summary>
        /// 允许公开显示
        /// </summary>
        public int AllowShow { get; set; }
        /// <summary>
        /// 回复
        /// </summary>
        public string Reply { get; set; }
        /// <summary>
        /// 回复者ID
        /// </summary>
        public int ReplyUserId { get; set; }
        /// <summary>
        /// 回复时间
        /// </summary>
        public DateTime ReplyTime { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMFeedback() : base() { }
    }
}
