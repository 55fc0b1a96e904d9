/*
 * Converts rows of the SCMModule table to SCMModule models and back, and writes to that table
 * through the base DAL class. Reads run from GetDR or GetDT through DR2Model or DT2Model. Writes
 * build parameters with Model2SqlParam and pass a parameterized statement to Execute, and every
 * statement uses the table name set in the constructor.
 */
using Obremex.CommonLib.Architecture;
using Obremex.SCM.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model = Obremex.SCM.Model.Dummy;

namespace Obremex.SCM.DAL.Dummy
{
    public class SCMModule : DALObject
    {
        public SCMModule()
            : base()
        {
            // Every statement in this class is built on _from, so this one value picks the table
            // for all of them.
            this._from = "SCMModule";
        }

        /// <summary>
        /// Reads six columns by name; the category column is spelled CategoryId here, and that
        /// exact name is used again in Model2DR and in the SQL. A null row gives null.
        /// </summary>
        public static Obremex.SCM.Model.SCMModule DR2Model(DataRow dr)
        {
            if (dr == null) { return null; }
            Obremex.SCM.Model.SCMModule model = new Obremex.SCM.Model.SCMModule();
            model.ID = model.getData<int>(dr, "ID");
            model.Name = model.getData<string>(dr, "Name");
            model.Number = model.getData<string>(dr, "Number");
            model.CategoryId = model.getData<int>(dr, "CategoryId");
            model.Order = model.getData<int>(dr, "Order");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        /// <summary>
        /// Gives null when the base class finds no row.
        /// </summary>
        public Obremex.SCM.Model.SCMModule GetModel()
        {
            DataRow dr = this.GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, and a table with no rows gives an empty list.
        /// </summary>
        public List<Obremex.SCM.Model.SCMModule> DT2Model(DataTable dt)
        {
            if (dt == null) { return null; }

            List<Obremex.SCM.Model.SCMModule> list = new List<Obremex.SCM.Model.SCMModule>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.SCM.Model.SCMModule> GetModels()
        {
            return DT2Model(this.GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Obremex.SCM.Model.SCMModule model)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ID", model.ID));
            list.Add(new SqlParameter("@Name", model.Name));
            list.Add(new SqlParameter("@Number", model.Number));
            list.Add(new SqlParameter("@CategoryId", model.CategoryId));
            list.Add(new SqlParameter("@Order", model.Order));
            list.Add(new SqlParameter("@Remark", model.Remark));
            return list.ToArray();
        }

        /// <summary>
        /// The row takes dt's schema from NewRow but is not added until Model2DT adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.SCM.Model.SCMModule model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Number"] = model.Number;
            dr["CategoryId"] = model.CategoryId;
            dr["Order"] = model.Order;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// New rows are appended after whatever rows the table from GetDT already holds.
        /// </summary>
        public DataTable Model2DT(List<Obremex.SCM.Model.SCMModule> listModel)
        {
            DataTable dt = this.GetDT();
            foreach (Obremex.SCM.Model.SCMModule model in listModel)
            {
                DataRow dr = this.Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.SCM.Model.SCMModule entity)
        {
            // ID is not inserted, and the reserved word Order is bracketed.
            string sql = $@"
Insert Into {this._from}(Name,Number,CategoryId,[Order],Remark) 
Values(@Name,@Number,@CategoryId,@Order,@Remark)";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Update(Obremex.SCM.Model.SCMModule entity)
        {
            // Writes every column except ID to the row matched by the model's ID.
            string sql = $@"
Update {this._from} Set 
Name=@Name,Number=@Number,CategoryId=@CategoryId,[Order]=@Order,Remark=@Remark
Where ID=@Id";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Delete(int id)
        {
            // The id goes in as a parameter, not as text.
            string sql = $"Delete {this._from} Where ID=@ID";
            SqlParameter[] paramList = new SqlParameter[] { new SqlParameter("@ID", id) };
            return this.Execute(sql, paramList);
        }

        /// <summary>
        /// Hands the ID column and value to the base class where-builder.
        /// </summary>
        public void filter4ID(int id)
        {
            this.appendIntWhere4Equal("ID", id);
        }

    }
}
