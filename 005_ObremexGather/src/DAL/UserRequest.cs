/*
 * Data access for user requests. Filter and ordering methods shape the inherited query, and write
 * methods move a request through Status values with parameterized updates keyed on ID. Inserts
 * take Status from the model, Confirm copies it from the model, and the code here writes Finished,
 * Cancel, New (on Reject) and Submit (on Reset). New and NewWithTran share one insert statement;
 * only NewWithTran, which runs on the caller's connection and transaction, returns the new ID.
 * SetRuleId fills MatchedRuleId, the column that filter4EnableRobot tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obremex.Gather.Model;
using System.Data.SqlClient;

namespace Obremex.Gather.DAL
{
    /// <summary>
    /// 用户请求
    /// </summary>
    public class UserRequest : Dummy.UserRequest
    {
        public UserRequest()
        {
        }
        /// <summary>
        /// filter4PostUser
        /// </summary>
		/// <param name="id">用户Id</param>
		public void filter4PostUser(int id)
        {
            base.appendIntWhere4Equal("PostUserId", id);
        }
        /// <summary>
        /// filter4Status
        /// </summary>
		/// <param name="status">状态</param>
		public void filter4Status(string status)
        {
            // Status is compared as text, e.g. Finished, Cancel, New or Submit as written by the
            // methods below.
            base.appendStringWhere4Equal("Status", status);
        }
        /// <summary>
        /// filter4EnableRobot
        /// </summary>
		public void filter4EnableRobot()
        {
            // Keeps requests with a positive MatchedRuleId, as set by SetRuleId; rows whose
            // MatchedRuleId is 0 or negative are excluded.
            base.appendWhere("","MatchedRuleId > 0");
        }
        /// <summary>
        /// order by Priority
        /// </summary>
        public void setOrder4Priority()
        {
            // Sorts by the Priority column; the direction is left to the inherited setOrder.
            base.setOrder("Priority");
        }
        protected SqlParameter[] Model2SqlParam4New(Model.UserRequest model)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@ID", model.ID));
            paramlist.Add(new SqlParameter("@StartUrl", model.StartUrl));
            paramlist.Add(new SqlParameter("@MatchedRuleId", model.MatchedRuleId));
            paramlist.Add(new SqlParameter("@ValuationUnit", model.ValuationUnit));
            paramlist.Add(new SqlParameter("@Price", model.Price));
            paramlist.Add(new SqlParameter("@PrePayCount", model.PrePayCount));
            paramlist.Add(new SqlParameter("@Priority", model.Priority));
            paramlist.Add(new SqlParameter("@Status", model.Status));
            paramlist.Add(new SqlParameter("@RecvEMail", model.RecvEMail));
            paramlist.Add(new SqlParameter("@PostUserId", model.PostUserId));
            paramlist.Add(new SqlParameter("@Remark", model.Remark));
            return paramlist.ToArray();
        }
        protected SqlParameter[] Model2SqlParam4Confirm(Model.UserRequest model)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@ID", model.ID));
            paramlist.Add(new SqlParameter("@Status", model.Status));
            paramlist.Add(new SqlParameter("@ConfirmTime", model.ConfirmTime));
            paramlist.Add(new SqlParameter("@LastMessage", model.LastMessage));
            return paramlist.ToArray();
        }
        /// <summary>
        /// New
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool New(Model.UserRequest model)
        {
            string c_sql = @"
Insert Into {0}(StartUrl,MatchedRuleId,ValuationUnit,Price,PrePayCount,Priority,Status,RecvEMail,PostUserId,SubmitTime,Remark) 
Values(@StartUrl,@MatchedRuleId,@ValuationUnit,@Price,@PrePayCount,@Priority,@Status,@RecvEMail,@PostUserId,@SubmitTime,@Remark); select @@identity;";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.AddRange(Model2SqlParam4New(model));
            // SubmitTime is taken from the model as it stands, so the caller must set it before
            // calling.
            param.Add(new SqlParameter("@SubmitTime", model.SubmitTime));        
            return Execute(sql, param.ToArray());
        }
        public int NewWithTran(Model.UserRequest model, ref SqlConnection conn, ref SqlTransaction tran)
        {
            string c_sql = @"
Insert Into {0}(StartUrl,MatchedRuleId,ValuationUnit,Price,PrePayCount,Priority,Status,RecvEMail,PostUserId,SubmitTime,Remark) 
Values(@StartUrl,@MatchedRuleId,@ValuationUnit,@Price,@PrePayCount,@Priority,@Status,@RecvEMail,@PostUserId,@SubmitTime,@Remark); select @@identity;";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.AddRange(Model2SqlParam4New(model));
            param.Add(new SqlParameter("@SubmitTime", model.SubmitTime));
            var id = ExecuteScalarWithTrans(ref conn, ref tran, sql, param.ToArray());
            // The scalar is parsed through its string form, so an identity of 42 comes back as 42.
            // A null scalar gives -1, which signals that no value came back.
            if (id != null)
            {
                return int.Parse(id.ToString());
            }else return -1;
        }
        /// <summary>
        /// Confirm
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Confirm(Model.UserRequest model)
        {
            // Only Status, ConfirmTime and LastMessage change, and the new Status is whatever the
            // model carries.
            string c_sql = @"
Update {0} Set 
Status=@Status,ConfirmTime=@ConfirmTime,LastMessage=@LastMessage
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            SqlParameter[] param = Model2SqlParam4Confirm(model);
            return Execute(sql, param);
        }
        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool UpdateMessage(int requestId, string message)
        {
            // Changes only LastMessage; Status and the time columns keep their values.
            string c_sql = @"
Update {0} Set LastMessage=@LastMessage Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", requestId));
            param.Add(new SqlParameter("@LastMessage", message));
            return Execute(sql, param.ToArray());
        }
        /// <summary>
        /// Marks the request Finished inside the caller's transaction. It differs from Finished
        /// only in its LastMessage text and in using ExecuteSQLWithTrans with the ref connection
        /// and transaction.
        /// </summary>
        public bool FinishedWithTran(int id, ref SqlConnection conn, ref SqlTransaction tran)
        {
            string c_sql = @"
Update {0} Set 
Status=@Status,FinishedTime=@FinishedTime,LastMessage=@LastMessage
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@Status", "Finished"));
            // FinishedTime is the server's local clock at call time, not a value from the model.
            param.Add(new SqlParameter("@FinishedTime", DateTime.Now));
            param.Add(new SqlParameter("@LastMessage", "已全部完成"));
            return ExecuteSQLWithTrans(sql, param.ToArray(), ref conn, ref tran);
        }
        /// <summary>
        /// finish the request.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Finished(int id)
        {
            // Same update as FinishedWithTran, but outside any transaction and with a different
            // LastMessage.
            string c_sql = @"
Update {0} Set 
Status=@Status,FinishedTime=@FinishedTime,LastMessage=@LastMessage
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@Status", "Finished"));
            param.Add(new SqlParameter("@FinishedTime", DateTime.Now));
            param.Add(new SqlParameter("@LastMessage", "已完成"));
            return Execute(sql, param.ToArray());
        }
        public bool Cancel(int id)
        {
            // Sets Status to Cancel and CancelTime to now, leaving LastMessage unchanged.
            string c_sql = @"
Update {0} Set 
Status=@Status,CancelTime=@CancelTime
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@Status", "Cancel"));
            param.Add(new SqlParameter("@CancelTime", DateTime.Now));
            return Execute(sql, param.ToArray());
        }
        /// <summary>
        /// Reject
        /// </summary>
        /// <param name="id"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Reject(int id, string message)
        {
            // Reject sends the request back to Status New, not Cancel, while still stamping
            // CancelTime and storing the given message.
            string c_sql = @"
Update {0} Set 
Status=@Status,CancelTime=@CancelTime, LastMessage=@LastMessage
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@Status", "New"));
            param.Add(new SqlParameter("@LastMessage", message));
            param.Add(new SqlParameter("@CancelTime", DateTime.Now));
            return Execute(sql, param.ToArray());
        }
        /// <summary>
        /// Reset
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Reset(int id)
        {
            // Reset returns the request to Submit and overwrites CancelTime, FinishedTime and
            // ConfirmTime with empty strings. SubmitTime, MatchedRuleId and the pricing columns
            // stay as they were.
            string c_sql = @"
Update {0} Set 
Status=@Status,CancelTime=@CancelTime,FinishedTime=@FinishedTime,ConfirmTime=@ConfirmTime,LastMessage=@LastMessage
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@Status", "Submit"));
            param.Add(new SqlParameter("@FinishedTime", ""));
            param.Add(new SqlParameter("@CancelTime", ""));
            param.Add(new SqlParameter("@ConfirmTime", ""));
            param.Add(new SqlParameter("@LastMessage", "已重置任务"));
            return Execute(sql, param.ToArray());
        }
        /// <summary>
        /// 设置RuleId
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ruleId"></param>
        /// <returns></returns>
        public bool SetRuleId(int id, int ruleId)
        {
            // Attaches a matched rule to an existing request; a positive value makes the request
            // pass filter4EnableRobot.
            string c_sql = @"
Update {0} Set 
MatchedRuleId=@MatchedRuleId
Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@ID", id));
            param.Add(new SqlParameter("@MatchedRuleId", ruleId));
            return Execute(sql, param.ToArray());
        }
    }
}
