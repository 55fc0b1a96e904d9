/*
 * Maps the GatherUserRequest table to Model.UserRequest and back, and runs insert, update and
 * delete statements for it through DALObject. Reads go from base.GetDR or base.GetDT through
 * DR2Model, which copies each column into the model by name. Writes turn a model into SQL
 * parameters with Model2SqlParam, or into a new DataRow with Model2DR. The table name is held in
 * _from and placed into every SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class UserRequest : DALObject
    {
        public UserRequest()
        {
            // _from is the table name that replaces {0} in the Insert, Update and Delete texts.
            _from = "GatherUserRequest";
        }
        /// <summary>
        /// A null row gives null. Otherwise each of the sixteen columns is read with getData, using
        /// the column name and the property's type.
        /// </summary>
        public static Model.UserRequest DR2Model(DataRow dr)
        {
            if (dr == null) return null;

            Model.UserRequest model = new Model.UserRequest();
            model.ID = model.getData<System.Int32>(dr, "ID");
            model.StartUrl = model.getData<System.String>(dr, "StartUrl");
            model.MatchedRuleId = model.getData<System.Int32>(dr, "MatchedRuleId");
            model.ValuationUnit = model.getData<System.String>(dr, "ValuationUnit");
            model.Price = model.getData<System.Int32>(dr, "Price");
            model.PrePayCount = model.getData<System.Int32>(dr, "PrePayCount");
            model.Priority = model.getData<System.Int32>(dr, "Priority");
            model.Status = model.getData<System.String>(dr, "Status");
            model.RecvEMail = model.getData<System.String>(dr, "RecvEMail");
            model.PostUserId = model.getData<System.Int32>(dr, "PostUserId");
            model.SubmitTime = model.getData<DateTime>(dr, "SubmitTime");
            model.ConfirmTime = model.getData<DateTime>(dr, "ConfirmTime");
            model.FinishedTime = model.getData<DateTime>(dr, "FinishedTime");
            model.CancelTime = model.getData<DateTime>(dr, "CancelTime");
            model.LastMessage = model.getData<System.String>(dr, "LastMessage");
            model.Remark = model.getData<System.String>(dr, "Remark");
            return model;
        }
        /// <summary>
        /// Returns null when base.GetDR gives no row, without calling DR2Model.
        /// </summary>
        public Model.UserRequest GetModel()
        {
            DataRow dr = base.GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }
        /// <summary>
        /// A null table gives null, and a table with no rows gives an empty list, so callers of
        /// GetModels must handle both cases.
        /// </summary>
        public List<Model.UserRequest> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            List<Model.UserRequest> models = new List<Model.UserRequest>();
            foreach (DataRow dr in dt.Rows)
            {
                models.Add(DR2Model(dr));
            }
            return models;
        }
        public List<Model.UserRequest> GetModels()
        {
            return DT2Model(base.GetDT());
        }
        protected SqlParameter[] Model2SqlParam(Model.UserRequest model)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", model.ID));
            sqlParams.Add(new SqlParameter("@StartUrl", model.StartUrl));
            sqlParams.Add(new SqlParameter("@MatchedRuleId", model.MatchedRuleId));
            sqlParams.Add(new SqlParameter("@ValuationUnit", model.ValuationUnit));
            sqlParams.Add(new SqlParameter("@Price", model.Price));
            sqlParams.Add(new SqlParameter("@PrePayCount", model.PrePayCount));
            sqlParams.Add(new SqlParameter("@Priority", model.Priority));
            sqlParams.Add(new SqlParameter("@Status", model.Status));
            sqlParams.Add(new SqlParameter("@RecvEMail", model.RecvEMail));
            sqlParams.Add(new SqlParameter("@PostUserId", model.PostUserId));
            sqlParams.Add(new SqlParameter("@SubmitTime", model.SubmitTime));
            sqlParams.Add(new SqlParameter("@ConfirmTime", model.ConfirmTime));
            sqlParams.Add(new SqlParameter("@FinishedTime", model.FinishedTime));
            sqlParams.Add(new SqlParameter("@CancelTime", model.CancelTime));
            sqlParams.Add(new SqlParameter("@LastMessage", model.LastMessage));
            sqlParams.Add(new SqlParameter("@Remark", model.Remark));
            return sqlParams.ToArray();
        }
        /// <summary>
        /// NewRow gives a row with dt's columns but does not add it to dt; Model2DT adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Model.UserRequest model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["StartUrl"] = model.StartUrl;
            dr["MatchedRuleId"] = model.MatchedRuleId;
            dr["ValuationUnit"] = model.ValuationUnit;
            dr["Price"] = model.Price;
            dr["PrePayCount"] = model.PrePayCount;
            dr["Priority"] = model.Priority;
            dr["Status"] = model.Status;
            dr["RecvEMail"] = model.RecvEMail;
            dr["PostUserId"] = model.PostUserId;
            dr["SubmitTime"] = model.SubmitTime;
            dr["ConfirmTime"] = model.ConfirmTime;
            dr["FinishedTime"] = model.FinishedTime;
            dr["CancelTime"] = model.CancelTime;
            dr["LastMessage"] = model.LastMessage;
            dr["Remark"] = model.Remark;
            return dr;
        }
        /// <summary>
        /// Takes its columns from the table that base.GetDT returns and appends one row per model.
        /// Rows already in that table remain, so the result holds both old and new rows.
        /// </summary>
        public DataTable Model2DT(List<Model.UserRequest> listModel)
        {
            DataTable dt = base.GetDT();
            foreach (Model.UserRequest model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// ID is left out of the column list, so the stored row's ID comes from the table, not from
        /// entity.ID. The result is whatever base.Execute reports.
        /// </summary>
        public bool Insert(Model.UserRequest entity)
        {
            string sqlText = string.Format(@"
Insert Into {0}(StartUrl,MatchedRuleId,ValuationUnit,Price,PrePayCount,Priority,Status,RecvEMail,PostUserId,SubmitTime,ConfirmTime,FinishedTime,CancelTime,LastMessage,Remark) 
Values(@StartUrl,@MatchedRuleId,@ValuationUnit,@Price,@PrePayCount,@Priority,@Status,@RecvEMail,@PostUserId,@SubmitTime,@ConfirmTime,@FinishedTime,@CancelTime,@LastMessage,@Remark)", _from);
            SqlParameter[] parms = Model2SqlParam(entity);
            return base.Execute(sqlText, parms);
        }
        /// <summary>
        /// Every column except ID is overwritten from the model, so fields left unset on the model
        /// replace the stored values. The row is chosen by entity.ID.
        /// </summary>
        public bool Update(Model.UserRequest entity)
        {
            string sqlText = string.Format(@"
Update {0} Set 
StartUrl=@StartUrl,MatchedRuleId=@MatchedRuleId,ValuationUnit=@ValuationUnit,Price=@Price,PrePayCount=@PrePayCount,Priority=@Priority,Status=@Status,RecvEMail=@RecvEMail,PostUserId=@PostUserId,SubmitTime=@SubmitTime,ConfirmTime=@ConfirmTime,FinishedTime=@FinishedTime,CancelTime=@CancelTime,LastMessage=@LastMessage,Remark=@Remark
Where ID=@Id", _from);
            SqlParameter[] parms = Model2SqlParam(entity);
            return base.Execute(sqlText, parms);
        }
        /// <summary>
        /// Deletes by ID alone, using a single parameter rather than the full model.
        /// </summary>
        public bool Delete(int id)
        {
            string sqlText = string.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] sqlParams = new SqlParameter[] { new SqlParameter("@ID", id) };
            return base.Execute(sqlText, sqlParams);
        }
        /// <summary>
        /// Adds an equality condition on the ID column through appendIntWhere4Equal on this
        /// instance.
        /// </summary>
        public void filter4ID(int id)
        {
            base.appendIntWhere4Equal("ID", id);
        }
    }
}
