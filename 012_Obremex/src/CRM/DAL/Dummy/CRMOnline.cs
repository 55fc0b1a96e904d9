/*
 * Does the same job for the CRMOnline table, which holds one record per login: name, time, IP,
 * product code, active count, client flag, last active time and token. _from names the table for
 * each SQL string. Reads map rows from GetDR or GetDT through DR2Model. Writes turn a model into
 * SqlParameters and run them through the inherited Execute. Unlike its sibling classes, DT2Model
 * here never returns null.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.Model.Dummy;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMOnline : DALObject
    {
        public CRMOnline()
        {
            _from = "CRMOnline";
        }
        public static Obremex.CRM.Model.CRMOnline DR2Model(System.Data.DataRow dr)
        {
            if (dr == null) return null;

            Obremex.CRM.Model.CRMOnline model = new Obremex.CRM.Model.CRMOnline();
            model.ID              = model.getData<System.Int32>(dr, "ID");
            model.LoginName       = model.getData<System.String>(dr, "LoginName");
            model.LoginTime       = model.getData<System.DateTime>(dr, "LoginTime");
            model.LoginIp         = model.getData<System.String>(dr, "LoginIp");
            model.ProductCode     = model.getData<System.String>(dr, "ProductCode");
            model.ActiveCount     = model.getData<System.Int32>(dr, "ActiveCount");
            model.ClientFlag      = model.getData<System.String>(dr, "ClientFlag");
            model.LastActiveTime  = model.getData<System.DateTime>(dr, "LastActiveTime");
            model.Token           = model.getData<System.String>(dr, "Token");
            return model;
        }
        public Obremex.CRM.Model.CRMOnline GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }
        public List<Obremex.CRM.Model.CRMOnline> DT2Model(DataTable dt)
        {
            // The list is created before the null check, so a null table gives an empty list, not
            // null. Callers can always iterate the result.
            List<Obremex.CRM.Model.CRMOnline> list = new List<Obremex.CRM.Model.CRMOnline>();
            if (dt == null) return list;
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }
        public List<Obremex.CRM.Model.CRMOnline> GetModels()
        {
            return DT2Model(GetDT());
        }
        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMOnline model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@LoginName", model.LoginName),
                new SqlParameter("@LoginTime", model.LoginTime),
                new SqlParameter("@LoginIp", model.LoginIp),
                new SqlParameter("@ProductCode", model.ProductCode),
                new SqlParameter("@ActiveCount", model.ActiveCount),
                new SqlParameter("@ClientFlag", model.ClientFlag),
                new SqlParameter("@LastActiveTime", model.LastActiveTime),
                new SqlParameter("@Token", model.Token),
            }.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMOnline model)
        {
            // The row follows the schema of dt but is not added to dt here. Model2DT adds it after
            // this call.
            DataRow dr = dt.NewRow();
            dr["ID"]              = model.ID;
            dr["LoginName"]       = model.LoginName;
            dr["LoginTime"]       = model.LoginTime;
            dr["LoginIp"]         = model.LoginIp;
            dr["ProductCode"]     = model.ProductCode;
            dr["ActiveCount"]     = model.ActiveCount;
            dr["ClientFlag"]      = model.ClientFlag;
            dr["LastActiveTime"]  = model.LastActiveTime;
            dr["Token"]           = model.Token;
            return dr;
        }
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMOnline> listModel)
        {
            // New rows are added after any rows already in the table that GetDT returns. A null
            // listModel throws at the foreach.
            DataTable dt = GetDT();
            foreach (Obremex.CRM.Model.CRMOnline model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public bool Insert(Obremex.CRM.Model.CRMOnline entity)
        {
            // ID is left out, so the database row does not take the entity's ID value. The eight
            // remaining fields are written in the same order in both lists.
            string sql = string.Format(@"
Insert Into {0}(LoginName,LoginTime,LoginIp,ProductCode,ActiveCount,ClientFlag,LastActiveTime,Token) 
Values(@LoginName,@LoginTime,@LoginIp,@ProductCode,@ActiveCount,@ClientFlag,@LastActiveTime,@Token)", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Update(Obremex.CRM.Model.CRMOnline entity)
        {
            // ID is used only in the Where clause, so it picks the row to change. All eight other
            // columns are replaced, so a partly filled model overwrites stored values.
            string sql = string.Format(@"
Update {0} Set 
LoginName=@LoginName,LoginTime=@LoginTime,LoginIp=@LoginIp,ProductCode=@ProductCode,ActiveCount=@ActiveCount,ClientFlag=@ClientFlag,LastActiveTime=@LastActiveTime,Token=@Token
Where ID=@Id", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Delete(int id)
        {
            // Only the ID parameter is sent. The bool from Execute is returned unchanged.
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] paras = new SqlParameter[]
            {
                new SqlParameter("@ID", id),
            };
            return Execute(sql, paras);
        }
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
