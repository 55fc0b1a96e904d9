/*
 * Maps CRMActivationCode table rows to and from model objects and runs single-row insert, update
 * and delete statements against the table named in _from. Reads go from DataRow to model through
 * DR2Model, which DT2Model and the GetModel and GetModels overrides reuse. Writes go from model to
 * a SqlParameter array through Model2SqlParam, which Insert and Update share. Model2DR and
 * Model2DT go the other way and turn models into rows of a DataTable obtained from GetDT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obremex.CommonLib.Architecture;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMActivationCode : DALObject
    {
        public CRMActivationCode()
        {
            // _from is the table name that every statement below formats into its SQL.
            _from = "CRMActivationCode";
        }

        /// <summary>
        /// A null row gives null; otherwise each of the five columns is read by name through
        /// getData, using the type of the matching model field.
        /// </summary>
        public static Obremex.CRM.Model.CRMActivationCode DR2Model(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }

            Obremex.CRM.Model.CRMActivationCode model = new Model.CRMActivationCode();

            model.ID = model.getData<int>(dr, "ID");
            model.UserId = model.getData<int>(dr, "UserId");
            model.ProductCode = model.getData<string>(dr, "ProductCode");
            model.ActivationCode = model.getData<string>(dr, "ActivationCode");
            model.GenerateTime = model.getData<DateTime>(dr, "GenerateTime");


            return model;
        }
        public new Obremex.CRM.Model.CRMActivationCode GetModel()
        {
            DataRow dr = this.GetDR();

            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null and an empty table gives an empty list; the list keeps the rows
        /// in table order.
        /// </summary>
        public List<Obremex.CRM.Model.CRMActivationCode> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }
            List<Obremex.CRM.Model.CRMActivationCode> list = new List<Model.CRMActivationCode>();

            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }
        public new List<Obremex.CRM.Model.CRMActivationCode> GetModels()
        {
            return DT2Model(this.GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMActivationCode model)
        {
            // The @ID parameter is always included even though Insert's SQL does not reference it,
            // so the same array serves both Insert and Update.
            List<SqlParameter> _parms = new List<SqlParameter>{
					new SqlParameter("@ID",model.ID),
					new SqlParameter("@UserId",model.UserId),
					new SqlParameter("@ProductCode",model.ProductCode),
					new SqlParameter("@ActivationCode",model.ActivationCode),
					new SqlParameter("@GenerateTime",model.GenerateTime)
			};

            return _parms.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMActivationCode model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["UserId"] = model.UserId;
            dr["ProductCode"] = model.ProductCode;
            dr["ActivationCode"] = model.ActivationCode;
            dr["GenerateTime"] = model.GenerateTime;
 

            return dr;
        }
        /// <summary>
        /// New rows are added after any rows the table from GetDT already holds, and that table's
        /// columns must match the names Model2DR writes; a null list throws at the foreach.
        /// </summary>
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMActivationCode> listModel)
        {
            DataTable dt = this.GetDT();

            foreach (var model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }

            return dt;
        }

        public bool Insert(Obremex.CRM.Model.CRMActivationCode entity)
        {
            string strInsert = string.Format(@"
Insert Into {0}(UserId,ProductCode,ActivationCode,GenerateTime) 
Values(@UserId,@ProductCode,@ActivationCode,@GenerateTime)", _from);

            SqlParameter[] parms = Model2SqlParam(entity);


            return this.Execute(strInsert, parms);
        }
        public bool Update(Obremex.CRM.Model.CRMActivationCode entity)
        {
            // The model's ID selects the row, so it must be the key of an existing row; all four
            // other columns are overwritten.
            string strUpdate = string.Format(@"
Update {0} Set 
UserId=@UserId,ProductCode=@ProductCode,ActivationCode=@ActivationCode,GenerateTime=@GenerateTime
Where ID=@Id", _from);

            SqlParameter[] parms = Model2SqlParam(entity);


            return this.Execute(strUpdate, parms);
        }
        
        public bool Delete(int id)
        {
            string strDelete = string.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] parms = new SqlParameter[]{
				new SqlParameter("@ID",id)};

            return this.Execute(strDelete, parms);
        }

        public void filter4ID(int id)
        {
            this.appendIntWhere4Equal("ID", id);
        }
    }
}
