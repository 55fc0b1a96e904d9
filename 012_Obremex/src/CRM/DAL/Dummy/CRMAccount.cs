/*
 * Maps CRMAccount rows between DataRow/DataTable form and model objects, and issues basic insert,
 * update and delete statements. Reads take a row or table from the base class's GetDR or GetDT.
 * DR2Model converts a single row, and DT2Model applies it to each row of a table. Writes turn a
 * model into SqlParameters with Model2SqlParam and pass them, with the SQL text, to Execute. The
 * table name lives in _from, set in the constructor, and every SQL string is formatted from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obremex.CommonLib.Architecture;
using System.Data;
using Obremex.CRM.Model.Dummy;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMAccount:DALObject
    {
        public CRMAccount() { _from = "CRMAccount"; }

        /// <summary>
        /// Copies each of the eight columns into the model through getData, using the column's CLR
        /// type. A null row gives null instead of a model.
        /// </summary>
        public static Model.CRMAccount DR2Model(DataRow dr)
        {
            if (dr == null) return null;
            Model.CRMAccount model = new Model.CRMAccount();
			model.ID=model.getData<Int32>(dr,"ID");
			model.LoginName=model.getData<String>(dr,"LoginName");
			model.Balance=model.getData<Decimal>(dr,"Balance");
			model.Point=model.getData<Int32>(dr,"Point");
			model.NickName=model.getData<String>(dr,"NickName");
			model.AlipayAccount=model.getData<String>(dr,"AlipayAccount");
			model.Mobile=model.getData<String>(dr,"Mobile");
			model.QQ=model.getData<String>(dr,"QQ");
			return model;
        }

        public Model.CRMAccount GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// Returns null, not an empty list, when the table is null. A table with no rows gives an
        /// empty list.
        /// </summary>
        public List<Model.CRMAccount> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            List<Model.CRMAccount> ret_list = new List<Model.CRMAccount>();
            foreach (DataRow dr in dt.Rows) ret_list.Add(DR2Model(dr));
            return ret_list;
        }

        public List<Model.CRMAccount> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Model.CRMAccount model)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
			paramlist.Add(new SqlParameter("@ID", model.ID));
			paramlist.Add(new SqlParameter("@LoginName", model.LoginName));
			paramlist.Add(new SqlParameter("@Balance", model.Balance));
			paramlist.Add(new SqlParameter("@Point", model.Point));
			paramlist.Add(new SqlParameter("@NickName", model.NickName));
			paramlist.Add(new SqlParameter("@AlipayAccount", model.AlipayAccount));
			paramlist.Add(new SqlParameter("@Mobile", model.Mobile));
			paramlist.Add(new SqlParameter("@QQ", model.QQ));
			return paramlist.ToArray();
        }

        protected DataRow Model2DR(DataTable dt, Model.CRMAccount model)
        {
            DataRow dr    = dt.NewRow();
			dr["ID"]= model.ID;
			dr["LoginName"]= model.LoginName;
			dr["Balance"]= model.Balance;
			dr["Point"]= model.Point;
			dr["NickName"]= model.NickName;
			dr["AlipayAccount"]= model.AlipayAccount;
			dr["Mobile"]= model.Mobile;
			dr["QQ"]= model.QQ;
			return dr;
        }

        /// <summary>
        /// Obtains a table from GetDT whose columns Model2DR can fill by name, then adds one row
        /// per model in list order.
        /// </summary>
        public DataTable Model2DT(List<Model.CRMAccount> listModel)
        {
            DataTable dt = GetDT();
            foreach (Model.CRMAccount model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Model.CRMAccount entity)
        {
            // ID is left out of the column list, so the model's ID value is not written on insert.
            string sql = string.Format(@"
Insert Into {0}(LoginName,Balance,Point,NickName,AlipayAccount,Mobile,QQ) 
Values(@LoginName,@Balance,@Point,@NickName,@AlipayAccount,@Mobile,@QQ)", _from);
	        SqlParameter[] spl = Model2SqlParam(entity);
			return Execute(sql, spl);
        }
        
        public bool Update(Model.CRMAccount entity)
        {
            string sql = string.Format(@"
Update {0} Set 
LoginName=@LoginName,Balance=@Balance,Point=@Point,NickName=@NickName,AlipayAccount=@AlipayAccount,Mobile=@Mobile,QQ=@QQ
Where ID=@Id", _from);
	        SqlParameter[] spl = Model2SqlParam(entity);
			return Execute(sql, spl);
        }

        public bool Delete(int id)
        {
            string sql = string.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] spl ={ new SqlParameter("@ID",id)};
            return Execute(sql, spl);
        }

		public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
