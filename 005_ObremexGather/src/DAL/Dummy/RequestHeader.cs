/*
 * Moves GatherRequestHeader rows, which hold a rule id, a header value, a cookie, a domain and a
 * remark, between the database and RequestHeader models. Loading goes through the inherited GetDR
 * or GetDT and then DR2Model. Saving sends parameterised SQL to the inherited Execute, with the
 * table name taken from _from. Model2DR and Model2DT rebuild DataRows from models.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class RequestHeader : DALObject
    {
        public RequestHeader()
        {
            // Each SQL statement below takes its table name from this field through string.Format.
            _from = "GatherRequestHeader";
        }

        public static Obremex.Gather.Model.RequestHeader DR2Model(DataRow dr)
        {
            if (dr == null)
                return null;
            Obremex.Gather.Model.RequestHeader model = new Obremex.Gather.Model.RequestHeader();
            // The columns are read by name, so their order in the result does not matter, but each
            // name has to exist.
            model.ID = model.getData<int>(dr, "ID");
            model.RuleId = model.getData<int>(dr, "RuleId");
            model.Value = model.getData<string>(dr, "Value");
            model.Cookie = model.getData<string>(dr, "Cookie");
            model.Domain = model.getData<string>(dr, "Domain");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        public Obremex.Gather.Model.RequestHeader GetModel()
        {
            // Returns null if the base object yields no row, and otherwise one converted model.
            DataRow dr = base.GetDR();
            if (dr == null)
                return null;
            return RequestHeader.DR2Model(dr);
        }

        public List<Obremex.Gather.Model.RequestHeader> DT2Model(DataTable dt)
        {
            // Null stays null here. An empty table instead produces an empty list, one model for
            // each row.
            if (dt == null)
                return null;

            List<Obremex.Gather.Model.RequestHeader> listModel = new List<Obremex.Gather.Model.RequestHeader>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(RequestHeader.DR2Model(dr));
            }

            return listModel;
        }

        public List<Obremex.Gather.Model.RequestHeader> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Gather.Model.RequestHeader model)
        {
            // Six parameters, ID among them. Insert ignores @ID because its column list has no ID,
            // while Update relies on it for the WHERE clause.
            List<SqlParameter> listSqlParam = new List<SqlParameter>();
            listSqlParam.Add(new SqlParameter("@ID", model.ID));
            listSqlParam.Add(new SqlParameter("@RuleId", model.RuleId));
            listSqlParam.Add(new SqlParameter("@Value", model.Value));
            listSqlParam.Add(new SqlParameter("@Cookie", model.Cookie));
            listSqlParam.Add(new SqlParameter("@Domain", model.Domain));
            listSqlParam.Add(new SqlParameter("@Remark", model.Remark));
            return listSqlParam.ToArray();
        }
	
        protected DataRow Model2DR(DataTable dt, Obremex.Gather.Model.RequestHeader model)
        {
            // Creates a row with dt's schema but does not add it to dt; the caller does that.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["RuleId"] = model.RuleId;
            dr["Value"] = model.Value;
            dr["Cookie"] = model.Cookie;
            dr["Domain"] = model.Domain;
            dr["Remark"] = model.Remark;
            return dr;
        }

        public DataTable Model2DT(List<Obremex.Gather.Model.RequestHeader> listModel)
        {
            // A null listModel throws in the foreach. An empty one returns the base table
            // unchanged.
            DataTable dt = base.GetDT();
            foreach (Obremex.Gather.Model.RequestHeader model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Gather.Model.RequestHeader entity)
        {
            // ID is absent from the column list, so the stored row's ID does not come from the
            // model.
            string sql = string.Format(@"
Insert Into {0}(RuleId,Value,Cookie,Domain,Remark) 
Values(@RuleId,@Value,@Cookie,@Domain,@Remark)", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Update(Obremex.Gather.Model.RequestHeader entity)
        {
            // Replaces every data column, cookie and domain included, for the row whose ID matches
            // the model.
            string sql = string.Format(@"
Update {0} Set 
RuleId=@RuleId,Value=@Value,Cookie=@Cookie,Domain=@Domain,Remark=@Remark
Where ID=@Id", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            // Sends only the key, so no model is needed to delete a row.
            SqlParameter[] listSqlParams = new SqlParameter[]{
            new SqlParameter("@ID",id)
            };
            return base.Execute(sql, listSqlParams);
        }

        public void filter4ID(int id)
        {
            // Records an ID equality condition on the base object and returns nothing.
            base.appendIntWhere4Equal("ID", id);
        }

    }
}
