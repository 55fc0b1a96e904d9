/*
 * Maps rows of the CRMMoneyHistory table to Obremex.CRM.Model.CRMMoneyHistory objects and back,
 * and runs insert, update and delete statements on that table. The constructor stores the table
 * name in the inherited _from field, and every SQL string here takes that field as its {0}. Reads
 * take a DataRow or DataTable from the inherited GetDR or GetDT and map it through DR2Model.
 * Writes build parameters with Model2SqlParam and pass them to the inherited Execute, whose bool
 * result each write method returns.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.Model.Dummy;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMMoneyHistory : DALObject
    {
        public CRMMoneyHistory()
        {
            _from = "CRMMoneyHistory";
        }
        public static Obremex.CRM.Model.CRMMoneyHistory DR2Model(System.Data.DataRow dr)
        {
            if (dr == null) return null;

            Obremex.CRM.Model.CRMMoneyHistory model = new Obremex.CRM.Model.CRMMoneyHistory();
            model.ID         = model.getData<System.Int32>(dr, "ID");
            model.UserId     = model.getData<System.Int32>(dr, "UserId");
            model.BizCode    = model.getData<System.String>(dr, "BizCode");
            model.BizId      = model.getData<System.String>(dr, "BizId");
            model.Amount     = model.getData<System.Decimal>(dr, "Amount");
            model.Time       = model.getData<System.DateTime>(dr, "Time");
            model.Remark     = model.getData<System.String>(dr, "Remark");
            return model;
        }
        public Obremex.CRM.Model.CRMMoneyHistory GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }
        /// <summary>
        /// A null table gives null rather than an empty list. An empty table gives an empty list,
        /// and the list keeps the order of the rows.
        /// </summary>
        public List<Obremex.CRM.Model.CRMMoneyHistory> DT2Model(DataTable dt)
        {
            if (dt == null) return null;

            List<Obremex.CRM.Model.CRMMoneyHistory> list = new List<Obremex.CRM.Model.CRMMoneyHistory>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }
        public List<Obremex.CRM.Model.CRMMoneyHistory> GetModels()
        {
            return DT2Model(GetDT());
        }
        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMMoneyHistory model)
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
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMMoneyHistory model)
        {
            // NewRow gives the row the schema of dt but does not add it to dt, so the caller must
            // add it. A column name missing from dt makes the indexer throw.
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
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMMoneyHistory> listModel)
        {
            // Rows are appended to the table that GetDT returns, so that table's columns and any
            // rows it already has form the base of the result.
            DataTable dt = GetDT();
            foreach (Obremex.CRM.Model.CRMMoneyHistory model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public bool Insert(Obremex.CRM.Model.CRMMoneyHistory entity)
        {
            // ID is not in the column list, so an ID set on the entity is never written.
            string sql = string.Format(@"
Insert Into {0}(UserId,BizCode,BizId,Amount,Time,Remark) 
Values(@UserId,@BizCode,@BizId,@Amount,@Time,@Remark)", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Update(Obremex.CRM.Model.CRMMoneyHistory entity)
        {
            // ID appears only in the Where clause, so it picks the row and is never changed. Every
            // other column is overwritten from the entity.
            string sql = string.Format(@"
Update {0} Set 
UserId=@UserId,BizCode=@BizCode,BizId=@BizId,Amount=@Amount,Time=@Time,Remark=@Remark
Where ID=@Id", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] paras = new SqlParameter[]
            {
                new SqlParameter("@ID", id),
            };
            return Execute(sql, paras);
        }
        public void filter4ID(int id)
        {
            // This method only hands the column name "ID" and the value to the inherited helper.
            appendIntWhere4Equal("ID", id);
        }
    }
}
