/*
 * Maps rows of the SysOrgnazition table to and from Model.Orgnazition objects and runs
 * parameterized insert, update and delete statements on top of DALObject. The constructor sets
 * _from, and Insert, Update and Delete all splice it into their SQL text as the table name. Reads
 * go from the base GetDR or GetDT into DR2Model or DT2Model. Writes go from a model through
 * Model2SqlParam into Execute, whose bool result is returned unchanged.
 */
using Obremex.CommonLib.Architecture;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
	public class Orgnazition : DALObject
	{
		public Orgnazition()
		{
			// Insert, Update and Delete take their table name from this value, so changing it
			// retargets all three together.
			this._from = "SysOrgnazition";
		}

		/// <summary>
		/// Static, so it needs no DAL instance. A null row gives null rather than an empty model.
		/// Each column is read through the model's own getData&lt;T&gt;, with T fixing the
		/// property's type, e.g. getData&lt;int&gt;(dr, "ID") for the key.
		/// </summary>
		public static Model.Orgnazition DR2Model(DataRow dr)
		{
			if (dr == null)
			{
				return null;
			}
			Model.Orgnazition orgnazition = new Model.Orgnazition();
			orgnazition.ID = orgnazition.getData<int>(dr, "ID");
			orgnazition.Name = orgnazition.getData<string>(dr, "Name");
			orgnazition.NameEN = orgnazition.getData<string>(dr, "NameEN");
			orgnazition.Address = orgnazition.getData<string>(dr, "Address");
			orgnazition.PostCode = orgnazition.getData<string>(dr, "PostCode");
			orgnazition.Telephone = orgnazition.getData<string>(dr, "Telephone");
			orgnazition.Fax = orgnazition.getData<string>(dr, "Fax");
			orgnazition.HomePage = orgnazition.getData<string>(dr, "HomePage");
			orgnazition.Intro = orgnazition.getData<string>(dr, "Intro");
			orgnazition.DomainName = orgnazition.getData<string>(dr, "DomainName");
			orgnazition.Remark = orgnazition.getData<string>(dr, "Remark");
			return orgnazition;
		}

		/// <summary>
		/// Returns null when the base GetDR yields no row; otherwise the row is mapped by DR2Model.
		/// </summary>
		public Model.Orgnazition GetModel()
		{
			DataRow data = this.GetDR();
			if (data == null)
			{
				return null;
			}
			return DR2Model(data);
		}

		/// <summary>
		/// Keeps row order and count: three rows give three models in the same order, and an empty
		/// table gives an empty list. A null table gives null, not an empty list.
		/// </summary>
		public List<Model.Orgnazition> DT2Model(DataTable dt)
		{
			if (dt == null)
			{
				return null;
			}
			List<Model.Orgnazition> list = new List<Model.Orgnazition>();
			foreach (DataRow row in dt.Rows)
			{
				list.Add(DR2Model(row));
			}
			return list;
		}

		public List<Model.Orgnazition> GetModels()
		{
			DataTable dt = this.GetDT();
			return this.DT2Model(dt);
		}

		/// <summary>
		/// Every parameter is named after its column with an @ prefix, and the SQL strings below
		/// refer to these exact names.
		/// </summary>
		protected SqlParameter[] Model2SqlParam(Model.Orgnazition model)
		{
			List<SqlParameter> list = new List<SqlParameter>();
			list.Add(new SqlParameter("@ID", model.ID));
			list.Add(new SqlParameter("@Name", model.Name));
			list.Add(new SqlParameter("@NameEN", model.NameEN));
			list.Add(new SqlParameter("@Address", model.Address));
			list.Add(new SqlParameter("@PostCode", model.PostCode));
			list.Add(new SqlParameter("@Telephone", model.Telephone));
			list.Add(new SqlParameter("@Fax", model.Fax));
			list.Add(new SqlParameter("@HomePage", model.HomePage));
			list.Add(new SqlParameter("@Intro", model.Intro));
			list.Add(new SqlParameter("@DomainName", model.DomainName));
			list.Add(new SqlParameter("@Remark", model.Remark));
			return list.ToArray();
		}

		/// <summary>
		/// NewRow gives the row dt's schema but does not add it to dt; the caller does that. A
		/// column name that is not in dt makes the DataRow indexer throw ArgumentException.
		/// </summary>
		protected DataRow Model2DR(DataTable dt, Model.Orgnazition model)
		{
			DataRow dataRow = dt.NewRow();
			dataRow["ID"] = model.ID;
			dataRow["Name"] = model.Name;
			dataRow["NameEN"] = model.NameEN;
			dataRow["Address"] = model.Address;
			dataRow["PostCode"] = model.PostCode;
			dataRow["Telephone"] = model.Telephone;
			dataRow["Fax"] = model.Fax;
			dataRow["HomePage"] = model.HomePage;
			dataRow["Intro"] = model.Intro;
			dataRow["DomainName"] = model.DomainName;
			dataRow["Remark"] = model.Remark;
			return dataRow;
		}

		/// <summary>
		/// Starts from GetDT's table, so the result holds whatever rows GetDT returned, followed by
		/// one new row per model in list order.
		/// </summary>
		public DataTable Model2DT(List<Model.Orgnazition> listModel)
		{
			DataTable dataTable = this.GetDT();
			foreach (Model.Orgnazition listModel2 in listModel)
			{
				DataRow dataRow = this.Model2DR(dataTable, listModel2);
				dataTable.Rows.Add(dataRow);
			}
			return dataTable;
		}

		public bool Insert(Model.Orgnazition entity)
		{
			// ID is not in the column list, so entity.ID does not set the inserted row's ID.
			string sql = string.Format("\r\nInsert Into {0}(Name,NameEN,Address,PostCode,Telephone,Fax,HomePage,Intro,DomainName,Remark) \r\nValues(@Name,@NameEN,@Address,@PostCode,@Telephone,@Fax,@HomePage,@Intro,@DomainName,@Remark)", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Update(Model.Orgnazition entity)
		{
			// Every listed column is overwritten from entity and the row is picked by ID alone, so
			// an update of one field needs a model with all the other fields filled in.
			string sql = string.Format("\r\nUpdate {0} Set \r\nName=@Name,NameEN=@NameEN,Address=@Address,PostCode=@PostCode,Telephone=@Telephone,Fax=@Fax,HomePage=@HomePage,Intro=@Intro,DomainName=@DomainName,Remark=@Remark\r\nWhere ID=@Id", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Delete(int id)
		{
			// T-SQL accepts DELETE without FROM. The id goes in as a parameter instead of being
			// spliced into the text.
			string sql = string.Format("Delete {0} Where ID=@ID", this._from);
			return this.Execute(sql, new SqlParameter[] { new SqlParameter("@ID", id) });
		}

		public void filter4ID(int id)
		{
			this.appendIntWhere4Equal("ID", id);
		}
	}
}
