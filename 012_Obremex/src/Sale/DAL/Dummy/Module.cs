/*
 * Converts rows of the SaleModule table to Sale Module models and back, and writes to that table
 * through the base DAL class. The class name and table name differ, so _from is the single place
 * that ties them together. Reads pass from GetDR or GetDT through DR2Model or DT2Model. Writes
 * build parameters with Model2SqlParam and run a parameterized statement through Execute.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Sale.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model = Obremex.Sale.Model.Dummy;

namespace Obremex.Sale.DAL.Dummy
{
    public class Module : DALObject
    {
        public Module()
            : base()
        {
            // The table is SaleModule, not Module, and every statement below is built on this
            // value.
            this._from = "SaleModule";
        }

        /// <summary>
        /// Reads seven columns by name, including SerialId and Description. A null row gives null
        /// so that GetModel can pass absence through.
        /// </summary>
        public static Obremex.Sale.Model.Module DR2Model(DataRow dr)
        {
            if (dr == null) { return null; }
            Obremex.Sale.Model.Module model = new Obremex.Sale.Model.Module();
            model.ID = model.getData<int>(dr, "ID");
            model.Name = model.getData<string>(dr, "Name");
            model.Number = model.getData<string>(dr, "Number");
            model.SerialId = model.getData<int>(dr, "SerialId");
            model.Order = model.getData<int>(dr, "Order");
            model.Description = model.getData<string>(dr, "Description");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        /// <summary>
        /// Null when the base class returns no row.
        /// </summary>
        public Obremex.Sale.Model.Module GetModel()
        {
            DataRow dr = this.GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, while a table with no rows gives an empty list in the table's
        /// row order.
        /// </summary>
        public List<Obremex.Sale.Model.Module> DT2Model(DataTable dt)
        {
            if (dt == null) { return null; }

            List<Obremex.Sale.Model.Module> list = new List<Obremex.Sale.Model.Module>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.Sale.Model.Module> GetModels()
        {
            return DT2Model(this.GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Sale.Model.Module model)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ID", model.ID));
            list.Add(new SqlParameter("@Name", model.Name));
            list.Add(new SqlParameter("@Number", model.Number));
            list.Add(new SqlParameter("@SerialId", model.SerialId));
            list.Add(new SqlParameter("@Order", model.Order));
            list.Add(new SqlParameter("@Description", model.Description));
            list.Add(new SqlParameter("@Remark", model.Remark));
            return list.ToArray();
        }

        /// <summary>
        /// The row has dt's columns but stays detached until the caller adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Sale.Model.Module model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Number"] = model.Number;
            dr["SerialId"] = model.SerialId;
            dr["Order"] = model.Order;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// Rows are added after any rows the table from GetDT already contains, so the result is
        /// not limited to listModel.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Sale.Model.Module> listModel)
        {
            DataTable dt = this.GetDT();
            foreach (Obremex.Sale.Model.Module model in listModel)
            {
                DataRow dr = this.Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Sale.Model.Module entity)
        {
            // ID is omitted from the inserted columns, and Order is bracketed as a T-SQL reserved
            // word.
            string sql = $@"
Insert Into {this._from}(Name,Number,SerialId,[Order],Description,Remark) 
Values(@Name,@Number,@SerialId,@Order,@Description,@Remark)";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Update(Obremex.Sale.Model.Module entity)
        {
            // Rewrites every column except ID in the row selected by the model's ID.
            string sql = $@"
Update {this._from} Set 
Name=@Name,Number=@Number,SerialId=@SerialId,[Order]=@Order,Description=@Description,Remark=@Remark
Where ID=@Id";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Delete(int id)
        {
            // The id is passed as a parameter.
            string sql = $"Delete {this._from} Where ID=@ID";
            SqlParameter[] paramList = new SqlParameter[] { new SqlParameter("@ID", id) };
            return this.Execute(sql, paramList);
        }

        public void filter4ID(int id)
        {
            // Sends the ID column and value to the base class where-builder.
            this.appendIntWhere4Equal("ID", id);
        }

    }
}
