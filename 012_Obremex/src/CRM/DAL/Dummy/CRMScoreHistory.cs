/*
 * Reads and writes the CRMScoreHistory table through Obremex.CRM.Model.CRMScoreHistory objects,
 * with the same shape as CRMMoneyHistory. _from carries the table name into every SQL string. Rows
 * from GetDR or GetDT are mapped through DR2Model. Inserts and updates pass the model's fields to
 * Execute as parameters.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.Model.Dummy;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMScoreHistory : DALObject
    {
        public CRMScoreHistory()
        {
            _from = "CRMScoreHistory";
        }
        public static Obremex.CRM.Model.CRMScoreHistory DR2Model(System.Data.DataRow dr)
        {
            if (dr == null) return null;

            Obremex.CRM.Model.CRMScoreHistory model = new Obremex.CRM.Model.CRMScoreHistory();
            model.ID         = model.getData<System.Int32>(dr, "ID");
            model.UserId     = model.getData<System.Int32>(dr, "UserId");
            model.BizCode    = model.getData<System.String>(dr, "BizCode");
            model.BizId      = model.getData<System.Int32>(dr, "BizId");
            model.Amount     = model.getData<System.Decimal>(dr, "Amount");
            model.Time       = model.getData<System.DateTime>(dr, "Time");
            model.Remark     = model.getData<System.String>(dr, "Remark");
            return model;
        }
        public Obremex.CRM.Model.CRMScoreHistory GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }
        public List<Obremex.CRM.Model.CRMScoreHistory> DT2Model(DataTable dt)
        {
            // A null table gives null, so callers of GetModels must check for null. An empty table
            // gives an empty list.
            if (dt == null) return null;

            List<Obremex.CRM.Model.CRMScoreHistory> list = new List<Obremex.CRM.Model.CRMScoreHistory>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }
        public List<Obremex.CRM.Model.CRMScoreHistory> GetModels()
        {
            return DT2Model(GetDT());
        }
        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMScoreHistory model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@UserId", model.UserId),
                new SqlParameter("@BizCode", model.BizCode),
                new SqlParameter("@BizId", model.BizId),
                new SqlParameter("@Amount", model.Amount),
                new SqlParameter("@Time", model.Time),
                new SqlParameter("@Remark", model.Remark),
            }.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMScoreHistory model)
        {
            // The row is built from dt's schema, but this method does not add it to dt.
            DataRow dr = dt.NewRow();
            dr["ID"]         = model.ID;
            dr["UserId"]     = model.UserId;
            dr["BizCode"]    = model.BizCode;
            dr["BizId"]      = model.BizId;
            dr["Amount"]     = model.Amount;
            dr["Time"]       = model.Time;
            dr["Remark"]     = model.Remark;
            return dr;
        }
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMScoreHistory> listModel)
        {
            // The models are appended to whatever table GetDT returns, after any rows it already
            // has.
            DataTable dt = GetDT();
            foreach (Obremex.CRM.Model.CRMScoreHistory model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public bool Insert(Obremex.CRM.Model.CRMScoreHistory entity)
        {
            // Any ID set on the entity is not inserted, because ID is absent from the column list.
            string sql = string.Format(@"
Insert Into {0}(UserId,BizCode,BizId,Amount,Time,Remark) 
Values(@UserId,@BizCode,@BizId,@Amount,@Time,@Remark)", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Update(Obremex.CRM.Model.CRMScoreHistory entity)
        {
            // The entity's ID only picks the row. The other six columns are all overwritten.
            string sql = string.Format(@"
Update {0} Set 
UserId=@UserId,BizCode=@BizCode,BizId=@BizId,Amount=@Amount,Time=@Time,Remark=@Remark
Where ID=@Id", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Delete(int id)
        {
            // Removes the row whose ID equals id, using a single parameter.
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
