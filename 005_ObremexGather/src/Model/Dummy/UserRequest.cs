/*
 * Serializable property bag for a user's gathering request; Status moves through the values the
 * DAL writes, and the DateTime fields record each step.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    /// <summary>
    /// 用户请求
    /// </summary>
    [Serializable]
    public class UserRequest : ModelObject
    {
        public string StartUrl { get; set; }
        public int MatchedRuleId { get; set; }
        public string ValuationUnit { get; set; }
        public int Price { get; set; }
        public int PrePayCount { get; set; }
        public int Priority { get; set; }
        public string Status { get; set; }
        public string RecvEMail { get; set; }
        public int PostUserId { get; set; }
        /// <summary>
        /// The constructor sets nothing, so each DateTime starts at DateTime.MinValue and each
        /// string at null; the DAL's insert binds SubmitTime as given.
        /// </summary>
        public DateTime SubmitTime { get; set; }
        public DateTime ConfirmTime { get; set; }
        public DateTime FinishedTime { get; set; }
        public DateTime CancelTime { get; set; }
        public string LastMessage { get; set; }
        public string Remark { get; set; }

        public UserRequest() { }
    }
}
