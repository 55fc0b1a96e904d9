/*
 * Maps rows of the SysProduct table to and from Model.Product objects and runs parameterized
 * insert, update and delete statements through DALObject. The constructor sets _from as the table
 * name for every statement here. Reads pass base GetDR/GetDT results through DR2Model or DT2Model.
 * Writes turn a model into parameters with Model2SqlParam and return Execute's bool as is.
 */
using Obremex.CommonLib.Architecture;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
	public class Product : DALObject
	{
		public Product()
		{
			this._from = "SysProduct";
		}

		/// <summary>
		/// Returns null for a null row. Name, Number, Description, RegCode, Host and Remark are
		/// read as strings; ID and Order are read as int through the model's getData&lt;T&gt;.
		/// </summary>
		public static Model.Product DR2Model(DataRow dr)
		{
			if (dr == null)
			{
				return null;
			}
			Model.Product product = new Model.Product();
			product.ID = product.getData<int>(dr, "ID");
			product.Name = product.getData<string>(dr, "Name");
			product.Number = product.getData<string>(dr, "Number");
			product.Description = product.getData<string>(dr, "Description");
			product.Order = product.getData<int>(dr, "Order");
			product.RegCode = product.getData<string>(dr, "RegCode");
			product.Host = product.getData<string>(dr, "Host");
			product.Remark = product.getData<string>(dr, "Remark");
			return product;
		}

		/// <summary>
		/// Null when GetDR yields no row, otherwise that row mapped by DR2Model.
		/// </summary>
		public Model.Product GetModel()
		{
			DataRow data = this.GetDR();
			if (data == null)
			{
				return null;
			}
			return DR2Model(data);
		}

		/// <summary>
		/// A null table gives null; an empty one gives an empty list. Otherwise there is one model
		/// per row, in row order.
		/// </summary>
		public List<Model.Product> DT2Model(DataTable dt)
		{
			if (dt == null)
			{
				return null;
			}
			List<Model.Product> list = new List<Model.Product>();
			foreach (DataRow row in dt.Rows)
			{
				list.Add(DR2Model(row));
			}
			return list;
		}

		public List<Model.Product> GetModels()
		{
			DataTable dt = this.GetDT();
			return this.DT2Model(dt);
		}

		protected SqlParameter[] Model2SqlParam(Model.Product model)
		{
			List<SqlParameter> list = new List<SqlParameter>();
			list.Add(new SqlParameter("@ID", model.ID));
			list.Add(new SqlParameter("@Name", model.Name));
			list.Add(new SqlParameter("@Number", model.Number));
			list.Add(new SqlParameter("@Description", model.Description));
			list.Add(new SqlParameter("@Order", model.Order));
			list.Add(new SqlParameter("@RegCode", model.RegCode));
			list.Add(new SqlParameter("@Host", model.Host));
			list.Add(new SqlParameter("@Remark", model.Remark));
			return list.ToArray();
		}

		/// <summary>
		/// The row gets dt's schema from NewRow but stays outside dt until the caller adds it.
		/// </summary>
		protected DataRow Model2DR(DataTable dt, Model.Product model)
		{
			DataRow dataRow = dt.NewRow();
			dataRow["ID"] = model.ID;
			dataRow["Name"] = model.Name;
			dataRow["Number"] = model.Number;
			dataRow["Description"] = model.Description;
			dataRow["Order"] = model.Order;
			dataRow["RegCode"] = model.RegCode;
			dataRow["Host"] = model.Host;
			dataRow["Remark"] = model.Remark;
			return dataRow;
		}

		/// <summary>
		/// New rows are appended to the table GetDT returns, after any rows it already held.
		/// </summary>
		public DataTable Model2DT(List<Model.Product> listModel)
		{
			DataTable dataTable = this.GetDT();
			foreach (Model.Product listModel2 in listModel)
			{
				DataRow dataRow = this.Model2DR(dataTable, listModel2);
				dataTable.Rows.Add(dataRow);
			}
			return dataTable;
		}

		public bool Insert(Model.Product entity)
		{
			// Order is bracketed because ORDER is a reserved word in T-SQL and would fail unquoted
			// as a column name. ID is omitted, so entity.ID is not written.
			string sql = string.Format("\r\nInsert Into {0}(Name,Number,Description,[Order],RegCode,Host,Remark) \r\nValues(@Name,@Number,@Description,@Order,@RegCode,@Host,@Remark)", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Update(Model.Product entity)
		{
			// All seven columns are replaced from entity for the row matching its ID, so fields
			// left unset in the model overwrite the stored values.
			string sql = string.Format("\r\nUpdate {0} Set \r\nName=@Name,Number=@Number,Description=@Description,[Order]=@Order,RegCode=@RegCode,Host=@Host,Remark=@Remark\r\nWhere ID=@Id", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Delete(int id)
		{
			// FROM is optional in a T-SQL DELETE. The id is bound as a parameter.
			string sql = string.Format("Delete {0} Where ID=@ID", this._from);
			return this.Execute(sql, new SqlParameter[] { new SqlParameter("@ID", id) });
		}

		public void filter4ID(int id)
		{
			// Supplies only the column and value; what the condition does to later reads is
			// decided by the base appendIntWhere4Equal.
			this.appendIntWhere4Equal("ID", id);
		}
	}
}
