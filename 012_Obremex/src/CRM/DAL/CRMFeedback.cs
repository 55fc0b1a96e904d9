/*
 * Reads and writes feedback rows: posting a message, attaching a reply, and setting whether a
 * message is shown. It also narrows queries by poster, tag, reply state, body text and post time.
 * AddFeedback and AddReply turn a Model.CRMFeedback into parameter arrays through the two
 * Model2SqlParam helpers, whose parameter names must match the SQL those methods run. PassFeedback
 * and SetFeedbackStatus write the id and status straight into the statement text instead of
 * passing them as parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.CRM.DAL
{
    public class CRMFeedback : Dummy.CRMFeedback
    {
        public CRMFeedback()
        {

        }

        public void filter4PostUserId(int userId)
        {
            appendIntWhere4Equal("PostUserId", userId);
        }

        public void filter4AllowShow(bool isAllowShow)
        {
            // AllowShow is compared as an integer, with true as 1 and false as 0. This is the same
            // encoding PassFeedback writes.
            appendIntWhere4Equal("AllowShow", isAllowShow ? 1 : 0);
        }

        public void filter4PostUserLoginName(string userLoginName,bool isLike = false)
        {
            if (isLike)
                appendStringWhere4Like("PostUserLoginName", userLoginName, LikeMode.BOTH);
            else
                appendStringWhere4Equal("PostUserLoginName", userLoginName);
        }

        public void filter4HasReply(bool hasReply)
        {
            // The two branches are not exact opposites. A row whose ReplyUserId is 0 or negative
            // matches neither true nor false.
            if (hasReply)
                appendWhere("", "ReplyUserId > 0");
            else
                appendWhere("", "ReplyUserId is null");

        }

        public void filter4Tag(string tag)
        {
            appendStringWhere4Like("Tag", tag, LikeMode.BOTH);
        }

        /// <summary>
        /// 过滤留言提交时间（某天）
        /// </summary>
        /// <param name="dtBegin"></param>
        public void filter4PostTime(DateTime dtBegin)
        {
            // Only the date part of dtBegin is used, and any time of day is replaced by midnight.
            // The filter covers that whole day onward and has no upper bound.
            string s = string.Format("PostTime >= '{0}'", dtBegin.ToString("yyyy-MM-dd 00:00:00"));
            appendWhere("", s);
        }

        public void filter4PostRealTime(DateTime dt)
        {
            // The match is exact to the millisecond, so dt must carry the same fractional seconds
            // as the stored value.
            string s = string.Format("PostTime = '{0}'", dt.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            appendWhere("", s);
        }

        /// <summary>
        /// 过滤留言提交时间（某些天）
        /// </summary>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        public void filter4PostTime(DateTime dtBegin,DateTime dtEnd)
        {
            // Both ends are whole days, whatever the time parts: the lower bound is midnight of
            // dtBegin and the upper is 23:59:59 of dtEnd. Passing the same day as both arguments
            // selects just that day.
            string s = string.Format("PostTime >= '{0}' And PostTime <= '{1}'", dtBegin.ToString("yyyy-MM-dd 00:00:00"),dtEnd.ToString("yyyy-MM-dd 23:59:59"));
            appendWhere("", s);

        }

        /// <summary>
        /// 过滤主体内容
        /// </summary>
        /// <param name="MainBody"></param>
        public void filter4MainBody(string MainBody)
        {
            appendStringWhere4Like("MainBody", MainBody, LikeMode.LEFT);
        }



        #region Implementetion for Abstract Method
        protected  SqlParameter[] Model2SqlParam4Add(Model.CRMFeedback model)
        {
            // There is one parameter per column in AddFeedback's insert. No @Id is included,
            // because that insert does not name the ID column.
            return new List<SqlParameter>()
            {
                new SqlParameter("@MainBody",model.MainBody),
                new SqlParameter("@PostUserId", model.PostUserId),
                new SqlParameter("@PostUserLoginName",model.PostUserLoginName),
                new SqlParameter("@PostTime",model.PostTime),
                new SqlParameter("@AllowShow",model.AllowShow),
                new SqlParameter("@Tag",model.Tag)
            }.ToArray();
        }

        protected SqlParameter[] Model2SqlParam4Reply(Model.CRMFeedback model)
        {
            // @Id drives the where clause in AddReply, and the other three parameters fill the
            // reply columns.
            return new List<SqlParameter>()
            {
                new SqlParameter("@Id", model.ID),
                new SqlParameter("@Reply",model.Reply),
                new SqlParameter("@ReplyTime",model.ReplyTime),
                new SqlParameter("@ReplyUserId",model.ReplyUserId)
            }.ToArray();
        }
        #endregion

        #region Method
        public bool AddFeedback(Model.CRMFeedback model)
        {
            string sql = string.Format(@"Insert Into {0}(MainBody,PostUserId,PostUserLoginName,PostTime,AllowShow,Tag) Values(@MainBody,@PostUserId,@PostUserLoginName,@PostTime,@AllowShow,@Tag)",_from);
            SqlParameter[] parms = Model2SqlParam4Add(model);

            return Execute(sql, parms);

        }

        public bool AddReply(Model.CRMFeedback model)
        {
            // This overwrites any earlier reply stored on the row rather than adding a second one.
            string sql = string.Format(@"Update {0} Set Reply = @Reply,ReplyTime=@ReplyTime,ReplyUserId = @ReplyUserId Where Id=@Id", _from);
            SqlParameter[] parms = Model2SqlParam4Reply(model);
            return Execute(sql, parms);
        }

        public bool PassFeedback(Model.CRMFeedback model)
        {
            // This has the same effect as SetFeedbackStatus(model.ID, 1); only the model's ID is
            // read.
            string sql = string.Format(@"Update {0} Set AllowShow = 1 Where ID = {1}", _from, model.ID);
            SqlParameter[] parms = null;
            return Execute(sql, parms);
        }


        public bool SetFeedbackStatus(int id,int status)
        {
            // The placeholders are out of argument order: {1} takes id and {2} takes status.
            string sql = string.Format("Update {0} Set AllowShow = {2} Where ID = {1}", _from, id,status);
            SqlParameter[] parms = null;
            return Execute(sql, parms);

        }
        #endregion
    }
}
