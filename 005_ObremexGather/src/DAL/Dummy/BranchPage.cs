/*
 * Maps rows of the GatherBranchPage table to and from BranchPage model objects, and runs
 * parameterised insert, update and delete statements against that table. Reads come from the
 * inherited GetDR or GetDT. DR2Model turns each row into a model, and DT2Model applies it row by
 * row. Writes turn a model into SqlParameter values with Model2SqlParam and pass the SQL to the
 * inherited Execute. The table name sits in the inherited _from field, which the constructor sets,
 * and every statement is built from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class BranchPage : DALObject
    {
        /// <summary>
        /// Every SQL string below splices _from in with string.Format, so this assignment alone
        /// decides which table is touched. Column values always travel as parameters.
        /// </summary>
        public BranchPage()
        {
            _from = "GatherBranchPage";
        }

        /// <summary>
        /// Static, so DT2Model and outside callers can convert a row without an instance. A null
        /// row gives null, not an empty model.
        /// </summary>
        public static Obremex.Gather.Model.BranchPage DR2Model(DataRow dr)
        {
            if (dr == null)
                return null;
            Obremex.Gather.Model.BranchPage model = new Obremex.Gather.Model.BranchPage();
            // Each column is read by name through the model's getData, using the type its property
            // holds. A column renamed in the table must be renamed here as well.
            model.ID = model.getData<int>(dr, "ID");
            model.Caption = model.getData<string>(dr, "Caption");
            model.Number = model.getData<string>(dr, "Number");
            model.Type = model.getData<string>(dr, "Type");
            model.RuleId = model.getData<int>(dr, "RuleId");
            model.UrlFormat = model.getData<string>(dr, "UrlFormat");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        public Obremex.Gather.Model.BranchPage GetModel()
        {
            DataRow dr = base.GetDR();
            if (dr == null)
                return null;
            return BranchPage.DR2Model(dr);
        }

        public List<Obremex.Gather.Model.BranchPage> DT2Model(DataTable dt)
        {
            if (dt == null)
                return null;

            List<Obremex.Gather.Model.BranchPage> listModel = new List<Obremex.Gather.Model.BranchPage>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(BranchPage.DR2Model(dr));
            }

            return listModel;
        }

        public List<Obremex.Gather.Model.BranchPage> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Gather.Model.BranchPage model)
        {
            // Insert and Update share this array, so a new column needs a parameter here and a
            // place in both statements.
            List<SqlParameter> listSqlParam = new List<SqlParameter>();
            listSqlParam.Add(new SqlParameter("@ID", model.ID));
            listSqlParam.Add(new SqlParameter("@Caption", model.Caption));
            listSqlParam.Add(new SqlParameter("@Number", model.Number));
            listSqlParam.Add(new SqlParameter("@Type", model.Type));
            listSqlParam.Add(new SqlParameter("@RuleId", model.RuleId));
            listSqlParam.Add(new SqlParameter("@UrlFormat", model.UrlFormat));
            listSqlParam.Add(new SqlParameter("@Remark", model.Remark));
            return listSqlParam.ToArray();
        }
	
        protected DataRow Model2DR(DataTable dt, Obremex.Gather.Model.BranchPage model)
        {
            // NewRow only builds a detached row with dt's columns; Model2DT is the one that adds
            // it. Assigning a column name that dt lacks throws ArgumentException.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Caption"] = model.Caption;
            dr["Number"] = model.Number;
            dr["Type"] = model.Type;
            dr["RuleId"] = model.RuleId;
            dr["UrlFormat"] = model.UrlFormat;
            dr["Remark"] = model.Remark;
            return dr;
        }

        public DataTable Model2DT(List<Obremex.Gather.Model.BranchPage> listModel)
        {
            // New rows are appended to the table the inherited GetDT returns, after any rows it
            // already holds. A null listModel throws in the foreach.
            DataTable dt = base.GetDT();
            foreach (Obremex.Gather.Model.BranchPage model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Gather.Model.BranchPage entity)
        {
            // ID is not in the column list, so the inserted row does not take model.ID, even
            // though Model2SqlParam supplies @ID.
            string sql = string.Format(@"
Insert Into {0}(Caption,Number,Type,RuleId,UrlFormat,Remark) 
Values(@Caption,@Number,@Type,@RuleId,@UrlFormat,@Remark)", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Update(Obremex.Gather.Model.BranchPage entity)
        {
            string sql = string.Format(@"
Update {0} Set 
Caption=@Caption,Number=@Number,Type=@Type,RuleId=@RuleId,UrlFormat=@UrlFormat,Remark=@Remark
Where ID=@Id", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            SqlParameter[] listSqlParams = new SqlParameter[]{
            new SqlParameter("@ID",id)
            };
            return base.Execute(sql, listSqlParams);
        }

        /// <summary>
        /// Returns nothing and runs no query. Its only effect is whatever the base object records,
        /// so the same instance must be the one used afterwards.
        /// </summary>
        public void filter4ID(int id)
        {
            base.appendIntWhere4Equal("ID", id);
        }

    }
}
