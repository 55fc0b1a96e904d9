/*
 * Stores and loads RegexPattern models in the GatherRegexPattern table. Each model has fifteen
 * columns: captions and numbers, a rule id, matching settings (RangeType, MatchMode, ResultSelect,
 * Pattern), script code, a replacement, a download flag held as an int, a default value, a VIP
 * level and an order. Reads convert rows from the inherited GetDR and GetDT through DR2Model.
 * Writes build parameter arrays for the inherited Execute or DataRows for Model2DT. The Order
 * column is bracketed in the SQL text because ORDER is a reserved word in T-SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class RegexPattern : DALObject
    {
        public RegexPattern()
        {
            // The table name that every statement in this class formats into its SQL through
            // _from.
            _from = "GatherRegexPattern";
        }

        /// <summary>
        /// Returns null for a null row. Otherwise it fills a new model column by column, with each
        /// column name matching the table's.
        /// </summary>
        public static Obremex.Gather.Model.RegexPattern DR2Model(DataRow dr)
        {
            if (dr == null)
                return null;
            Obremex.Gather.Model.RegexPattern model = new Obremex.Gather.Model.RegexPattern();
            model.ID = model.getData<int>(dr, "ID");
            model.Caption = model.getData<string>(dr, "Caption");
            model.Number = model.getData<string>(dr, "Number");
            model.BizType = model.getData<string>(dr, "BizType");
            model.RuleId = model.getData<int>(dr, "RuleId");
            model.RangeType = model.getData<string>(dr, "RangeType");
            model.MatchMode = model.getData<string>(dr, "MatchMode");
            model.ResultSelect = model.getData<string>(dr, "ResultSelect");
            model.Pattern = model.getData<string>(dr, "Pattern");
            model.JSCode = model.getData<string>(dr, "JSCode");
            model.Replace = model.getData<string>(dr, "Replace");
            // IsNeedDownload is stored and read as an int, not a bool. Any flag semantics
            // therefore live in callers comparing the number.
            model.IsNeedDownload = model.getData<int>(dr, "IsNeedDownload");
            model.DefaultValue = model.getData<string>(dr, "DefaultValue");
            model.VIPLevel = model.getData<int>(dr, "VIPLevel");
            // The property and column are both named Order. Only the SQL text in Insert and Update
            // needs the brackets; this by-name DataRow lookup does not.
            model.Order = model.getData<int>(dr, "Order");
            return model;
        }

        /// <summary>
        /// Yields at most one model, and null when the base object has no row to give.
        /// </summary>
        public Obremex.Gather.Model.RegexPattern GetModel()
        {
            DataRow dr = base.GetDR();
            if (dr == null)
                return null;
            return RegexPattern.DR2Model(dr);
        }

        public List<Obremex.Gather.Model.RegexPattern> DT2Model(DataTable dt)
        {
            if (dt == null)
                return null;

            // Built empty first, so a table with no rows returns an empty list, not null.
            List<Obremex.Gather.Model.RegexPattern> listModel = new List<Obremex.Gather.Model.RegexPattern>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(RegexPattern.DR2Model(dr));
            }

            return listModel;
        }

        public List<Obremex.Gather.Model.RegexPattern> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Gather.Model.RegexPattern model)
        {
            // Fifteen parameters in property order. The names must stay in step with the
            // placeholders in both SQL statements, @Order included, which needs no brackets as a
            // parameter name.
            List<SqlParameter> listSqlParam = new List<SqlParameter>();
            listSqlParam.Add(new SqlParameter("@ID", model.ID));
            listSqlParam.Add(new SqlParameter("@Caption", model.Caption));
            listSqlParam.Add(new SqlParameter("@Number", model.Number));
            listSqlParam.Add(new SqlParameter("@BizType", model.BizType));
            listSqlParam.Add(new SqlParameter("@RuleId", model.RuleId));
            listSqlParam.Add(new SqlParameter("@RangeType", model.RangeType));
            listSqlParam.Add(new SqlParameter("@MatchMode", model.MatchMode));
            listSqlParam.Add(new SqlParameter("@ResultSelect", model.ResultSelect));
            listSqlParam.Add(new SqlParameter("@Pattern", model.Pattern));
            listSqlParam.Add(new SqlParameter("@JSCode", model.JSCode));
            listSqlParam.Add(new SqlParameter("@Replace", model.Replace));
            listSqlParam.Add(new SqlParameter("@IsNeedDownload", model.IsNeedDownload));
            listSqlParam.Add(new SqlParameter("@DefaultValue", model.DefaultValue));
            listSqlParam.Add(new SqlParameter("@VIPLevel", model.VIPLevel));
            listSqlParam.Add(new SqlParameter("@Order", model.Order));
            return listSqlParam.ToArray();
        }
	
        protected DataRow Model2DR(DataTable dt, Obremex.Gather.Model.RegexPattern model)
        {
            // Every column is assigned, so dt must carry all fifteen; a missing one throws on
            // assignment.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Caption"] = model.Caption;
            dr["Number"] = model.Number;
            dr["BizType"] = model.BizType;
            dr["RuleId"] = model.RuleId;
            dr["RangeType"] = model.RangeType;
            dr["MatchMode"] = model.MatchMode;
            dr["ResultSelect"] = model.ResultSelect;
            dr["Pattern"] = model.Pattern;
            dr["JSCode"] = model.JSCode;
            dr["Replace"] = model.Replace;
            dr["IsNeedDownload"] = model.IsNeedDownload;
            dr["DefaultValue"] = model.DefaultValue;
            dr["VIPLevel"] = model.VIPLevel;
            dr["Order"] = model.Order;
            return dr;
        }

        public DataTable Model2DT(List<Obremex.Gather.Model.RegexPattern> listModel)
        {
            // New rows go onto the table from the base object, after any rows already present. The
            // table is returned with those rows added.
            DataTable dt = base.GetDT();
            foreach (Obremex.Gather.Model.RegexPattern model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Gather.Model.RegexPattern entity)
        {
            // Fourteen columns are inserted, with ID left out. [Order] is bracketed so the
            // reserved word parses as a column name.
            string sql = string.Format(@"
Insert Into {0}(Caption,Number,BizType,RuleId,RangeType,MatchMode,ResultSelect,Pattern,JSCode,Replace,IsNeedDownload,DefaultValue,VIPLevel,[Order]) 
Values(@Caption,@Number,@BizType,@RuleId,@RangeType,@MatchMode,@ResultSelect,@Pattern,@JSCode,@Replace,@IsNeedDownload,@DefaultValue,@VIPLevel,@Order)", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Update(Obremex.Gather.Model.RegexPattern entity)
        {
            // Overwrites all fourteen data columns of the matching ID. [Order] again needs
            // brackets on the left of the assignment.
            string sql = string.Format(@"
Update {0} Set 
Caption=@Caption,Number=@Number,BizType=@BizType,RuleId=@RuleId,RangeType=@RangeType,MatchMode=@MatchMode,ResultSelect=@ResultSelect,Pattern=@Pattern,JSCode=@JSCode,Replace=@Replace,IsNeedDownload=@IsNeedDownload,DefaultValue=@DefaultValue,VIPLevel=@VIPLevel,[Order]=@Order
Where ID=@Id", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            // A one-element array holding just the id, independent of Model2SqlParam.
            SqlParameter[] listSqlParams = new SqlParameter[]{
            new SqlParameter("@ID",id)
            };
            return base.Execute(sql, listSqlParams);
        }

        public void filter4ID(int id)
        {
            // Adds an ID equality condition on the base object; this method itself neither queries
            // nor returns anything.
            base.appendIntWhere4Equal("ID", id);
        }

    }
}
