/*
 * Adds, replies to, approves, refuses and queries feedback posts through the CRM feedback DAL.
 * Every method creates its own DAL instance, so the filters, select text and order set in one call
 * never reach another. GetModels builds its query from several optional inputs and adds a
 * condition only for the inputs that are supplied.
 */
using System;
using System.Collections.Generic;

namespace Obremex.CRM.BLL
{
    /// <summary>
    /// CRM 业务实体 CRMFeedback 对象
    /// </summary>
    public class CRMFeedback : Obremex.CRM.BLL.Dummy.CRMFeedback
    {
        #region method
        /// <summary>
        /// 添加分享
        /// </summary>
        /// <param name="model">分享实体</param>
        /// <returns>成功返回true，失败返回false</returns>
        public static bool AddFeedback(Obremex.CRM.Model.CRMFeedback model)
        {
            return new Obremex.CRM.DAL.CRMFeedback().AddFeedback(model);
        }

        /// <summary>
        /// 回复分享
        /// </summary>
        /// <param name="model">分享实体</param>
        /// <returns>成功返回true，失败返回false</returns>
        public static bool ReplyFeedback(Obremex.CRM.Model.CRMFeedback model)
        {
            return new Obremex.CRM.DAL.CRMFeedback().AddReply(model);
        }

        /// <summary>
        /// 审批通过
        /// </summary>
        /// <param name="model">分享实体</param>
        public static bool PassFeedback(Obremex.CRM.Model.CRMFeedback model)
        {
            // Approval hands the whole model to the DAL, while refusal below needs only the key.
            return new Obremex.CRM.DAL.CRMFeedback().PassFeedback(model);
        }

        /// <summary>
        /// 审批拒绝
        /// </summary>
        /// <param name="id">主键</param>
        public static bool RefuseShare(int id)
        {
            Obremex.CRM.DAL.CRMFeedback da = new Obremex.CRM.DAL.CRMFeedback();
            // Refusal is a status update to -1 for this id, not a delete.
            return da.SetFeedbackStatus(id, -1);
        }

        /// <summary>
        /// 获取模型实体
        /// </summary>
        /// <param name="userId">发送用户</param>
        /// <param name="Category">分类别</param>
        /// <param name="dtBegin">发送时间</param>
        /// <returns>模型实体</returns>
        public static Obremex.CRM.Model.CRMFeedback GetModel(int userId, string Category, DateTime dtBegin)
        {
            // All three filters apply to one query, so the post must match sender, tag and post
            // time. Here filter4PostTime gets a single time, unlike the two-argument range form
            // used in GetModels.
            Obremex.CRM.DAL.CRMFeedback d = new Obremex.CRM.DAL.CRMFeedback();
            d.filter4PostUserId(userId);
            d.filter4Tag(Category);
            d.filter4PostTime(dtBegin);
            return d.GetModel();
        }

        /// <summary>
        /// 获取模型实体
        /// </summary>
        /// <param name="content">分享内容</param>
        /// <returns>模型实体</returns>
        public static Obremex.CRM.Model.CRMFeedback GetModel(string content)
        {
            Obremex.CRM.DAL.CRMFeedback d = new Obremex.CRM.DAL.CRMFeedback();
            // Matches on the body text alone, with no user or time filter.
            d.filter4MainBody(content);
            return d.GetModel();
        }

        /// <summary>
        /// 获取一定条件下的记录
        /// </summary>
        /// <param name="top">前多少条数据</param>
        /// <param name="order">排序</param>
        /// <param name="Tag">分类</param>
        /// <param name="OnlyAllowShow">只允许展示的</param>
        /// <param name="LoginName">用户登录名模糊化查询</param>
        /// <param name="dtBegin">开始时间</param>
        /// <param name="dtEnd">结束时间</param>
        /// <param name="HasReply">有回复的</param>
        /// <param name="Like">模糊搜索内容</param>
        /// <returns>返回记录</returns>
        public static List<Obremex.CRM.Model.CRMFeedback> GetModels(int top, string order, string Tag, bool? OnlyAllowShow = null, string LoginName = "", DateTime? dtBegin = null, DateTime? dtEnd = null, bool? HasReply = null, string Like = "")
        {
            Obremex.CRM.DAL.CRMFeedback d = new Obremex.CRM.DAL.CRMFeedback();
            // For top = 20 the select text becomes "Top 20 *", so at most 20 rows with all columns
            // come back.
            d.setSelect(string.Format("Top {0} *", top));
            if (string.IsNullOrEmpty(order))
            {
                // With no order given, the newest posts come first.
                order = "PostTime desc";
            }
            d.setOrder(order);
            // The login-name and tag filters are applied on every call, even when the default
            // empty name is used. The true argument asks for the fuzzy match that the parameter
            // describes.
            d.filter4PostUserLoginName(LoginName, true);
            d.filter4Tag(Tag);
            if (OnlyAllowShow != null)
            {
                d.filter4AllowShow(OnlyAllowShow.Value);
            }
            // The range is used only when both ends are given; passing dtBegin alone leaves post
            // time unfiltered.
            if (dtBegin != null && dtEnd != null)
            {
                d.filter4PostTime(dtBegin.Value, dtEnd.Value);
            }
            if (HasReply != null)
            {
                d.filter4HasReply(HasReply.Value);
            }

            if (!string.IsNullOrEmpty(Like))
            {
                // Single quotes are doubled so the text stays inside the quoted SQL literal;
                // O'Neil becomes like '%O''Neil%'.
                string safeLike = Like.Replace("'", "''");
                // A match in either the body or the reply is enough, and the parentheses keep the
                // or from breaking out of the And that joins this to earlier conditions.
                d.appendWhere("And", string.Format(" (MainBody like '%{0}%' or Reply Like '%{0}%')", safeLike));
            }
            return d.GetModels();
        }
        #endregion method
    }
}
