using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// 数据模型：CRM模块
    /// </summary>
    [Serializable]
    public class CRMOnline : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime { get; set; }
        /// <summary>
        /// 登录IP
        /// </summary>
        public string LoginIp { get; set; }

        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// 活跃次数
        /// </summary>
        public int ActiveCount { get; set; }
        /// <summary>
        /// 活跃客户端标识
        /// </summary>
        public string ClientFlag { get; set; }
        /// <summary>
        /// 最后活跃时间
        /// </summary>
        public DateTime LastActiveTime { get; set; }

        /// <summary>
        /// 令牌
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMOnline() : base() { }
    }
}
