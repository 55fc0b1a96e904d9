/*
 * Converts rows of the SCMMaterial table to SCMMaterial models and back, and writes to that table
 * through the base DAL class. Reads start at GetDR or GetDT and pass through DR2Model or DT2Model.
 * Writes turn a model into parameters with Model2SqlParam and hand a parameterized statement to
 * Execute. Every statement uses the table name set in the constructor.
 */
using Obremex.CommonLib.Architecture;
using Obremex.SCM.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Model = Obremex.SCM.Model.Dummy;

namespace Obremex.SCM.DAL.Dummy
{
    public class SCMMaterial : DALObject
    {
        public SCMMaterial()
            : base()
        {
            // _from names the table in every statement below, so changing it here moves inserts,
            // updates, deletes and reads together.
            this._from = "SCMMaterial";
        }

        /// <summary>
        /// Static, so a row can be converted without an instance. Reads fourteen columns by name
        /// through the model's getData, each with the type of its model property. A null row gives
        /// null rather than an empty model.
        /// </summary>
        public static Obremex.SCM.Model.SCMMaterial DR2Model(DataRow dr)
        {
            if (dr == null) { return null; }
            Obremex.SCM.Model.SCMMaterial model = new Obremex.SCM.Model.SCMMaterial();
            model.ID = model.getData<int>(dr, "ID");
            model.Name = model.getData<string>(dr, "Name");
            model.Number = model.getData<string>(dr, "Number");
            model.CategoryID = model.getData<int>(dr, "CategoryID");
            model.SalePrice = model.getData<decimal>(dr, "SalePrice");
            model.PurchasePrice = model.getData<decimal>(dr, "PurchasePrice");
            model.Unit = model.getData<string>(dr, "Unit");
            model.Specification = model.getData<string>(dr, "Specification");
            model.Description = model.getData<string>(dr, "Description");
            model.LaunchTime = model.getData<DateTime>(dr, "LaunchTime");
            model.IsAllowSale = model.getData<int>(dr, "IsAllowSale");
            model.Keyword = model.getData<string>(dr, "Keyword");
            model.SaleType = model.getData<string>(dr, "SaleType");
            model.Order = model.getData<int>(dr, "Order");
            return model;
        }

        /// <summary>
        /// Returns null when the base class yields no row; otherwise it converts that single row.
        /// </summary>
        public Obremex.SCM.Model.SCMMaterial GetModel()
        {
            DataRow dr = this.GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, while a table with no rows gives an empty list. Models keep the
        /// row order of the table.
        /// </summary>
        public List<Obremex.SCM.Model.SCMMaterial> DT2Model(DataTable dt)
        {
            if (dt == null) { return null; }

            List<Obremex.SCM.Model.SCMMaterial> list = new List<Obremex.SCM.Model.SCMMaterial>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.SCM.Model.SCMMaterial> GetModels()
        {
            return DT2Model(this.GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Obremex.SCM.Model.SCMMaterial model)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(new SqlParameter("@ID", model.ID));
            list.Add(new SqlParameter("@Name", model.Name));
            list.Add(new SqlParameter("@Number", model.Number));
            list.Add(new SqlParameter("@CategoryID", model.CategoryID));
            list.Add(new SqlParameter("@SalePrice", model.SalePrice));
            list.Add(new SqlParameter("@PurchasePrice", model.PurchasePrice));
            list.Add(new SqlParameter("@Unit", model.Unit));
            list.Add(new SqlParameter("@Specification", model.Specification));
            list.Add(new SqlParameter("@Description", model.Description));
            list.Add(new SqlParameter("@LaunchTime", model.LaunchTime));
            list.Add(new SqlParameter("@IsAllowSale", model.IsAllowSale));
            list.Add(new SqlParameter("@Keyword", model.Keyword));
            list.Add(new SqlParameter("@SaleType", model.SaleType));
            list.Add(new SqlParameter("@Order", model.Order));
            return list.ToArray();
        }

        /// <summary>
        /// NewRow gives the row dt's columns but does not attach it; Model2DT adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.SCM.Model.SCMMaterial model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Number"] = model.Number;
            dr["CategoryID"] = model.CategoryID;
            dr["SalePrice"] = model.SalePrice;
            dr["PurchasePrice"] = model.PurchasePrice;
            dr["Unit"] = model.Unit;
            dr["Specification"] = model.Specification;
            dr["Description"] = model.Description;
            dr["LaunchTime"] = model.LaunchTime;
            dr["IsAllowSale"] = model.IsAllowSale;
            dr["Keyword"] = model.Keyword;
            dr["SaleType"] = model.SaleType;
            dr["Order"] = model.Order;
            return dr;
        }

        /// <summary>
        /// Rows are appended to the table returned by GetDT, so any rows it already held stay ahead
        /// of the new ones. For example, a table with 2 rows and a list of 3 models returns 5 rows.
        /// An empty list returns that table unchanged.
        /// </summary>
        public DataTable Model2DT(List<Obremex.SCM.Model.SCMMaterial> listModel)
        {
            DataTable dt = this.GetDT();
            foreach (Obremex.SCM.Model.SCMMaterial model in listModel)
            {
                DataRow dr = this.Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.SCM.Model.SCMMaterial entity)
        {
            // ID is left out of the column list, so the model's ID is not written. Order is
            // bracketed because it is a reserved word in T-SQL.
            string sql = $@"
Insert Into {this._from}(Name,Number,CategoryID,SalePrice,PurchasePrice,Unit,Specification,Description,LaunchTime,IsAllowSale,Keyword,SaleType,[Order]) 
Values(@Name,@Number,@CategoryID,@SalePrice,@PurchasePrice,@Unit,@Specification,@Description,@LaunchTime,@IsAllowSale,@Keyword,@SaleType,@Order)";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Update(Obremex.SCM.Model.SCMMaterial entity)
        {
            // Rewrites every column except ID in the row matched by the model's ID.
            string sql = $@"
Update {this._from} Set 
Name=@Name,Number=@Number,CategoryID=@CategoryID,SalePrice=@SalePrice,PurchasePrice=@PurchasePrice,Unit=@Unit,Specification=@Specification,Description=@Description,LaunchTime=@LaunchTime,IsAllowSale=@IsAllowSale,Keyword=@Keyword,SaleType=@SaleType,[Order]=@Order
Where ID=@Id";
            SqlParameter[] paramList = this.Model2SqlParam(entity);
            return this.Execute(sql, paramList);
        }

        public bool Delete(int id)
        {
            // The id is passed as a parameter rather than formatted into the statement text.
            string sql = $"Delete {this._from} Where ID=@ID";
            SqlParameter[] paramList = new SqlParameter[] { new SqlParameter("@ID", id) };
            return this.Execute(sql, paramList);
        }

        public void filter4ID(int id)
        {
            // Passes the ID column and value to the base class where-builder.
            this.appendIntWhere4Equal("ID", id);
        }

    }
}
