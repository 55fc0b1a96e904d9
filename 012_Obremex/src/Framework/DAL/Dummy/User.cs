/*
 * Maps rows of the FrameworkUser table to and from Model.User objects and runs parameterized
 * insert, update and delete statements through the DALObject base. The constructor sets _from,
 * which Insert, Update and Delete format into their SQL as the table name. Reads take a row or
 * table from the base GetDR/GetDT and convert it with DR2Model or DT2Model. Writes convert a model
 * with Model2SqlParam and hand the SQL text and parameters to Execute, returning its bool
 * unchanged. DR2Model, Model2SqlParam and Model2DR each cover the same 28 columns, so a new column
 * has to be added to all three.
 */
using Obremex.CommonLib.Architecture;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
	public class User : DALObject
	{
		public User()
		{
			// The one place that names the table; every statement below formats it in through
			// string.Format.
			this._from = "FrameworkUser";
		}

		/// <summary>
		/// A null row gives null. Each property is read with the model's getData&lt;T&gt;, where T
		/// matches the property type: int for ID, OrgID, DepartmentID, ScoreBalance and
		/// InviteUserId, DateTime for the four date columns, decimal for AccountBalance, and string
		/// for the rest.
		/// </summary>
		public static Model.User DR2Model(DataRow dr)
		{
			if (dr == null)
			{
				return null;
			}
			Model.User user = new Model.User();
			user.ID = user.getData<int>(dr, "ID");
			user.LoginName = user.getData<string>(dr, "LoginName");
			user.NickName = user.getData<string>(dr, "NickName");
			user.Password = user.getData<string>(dr, "Password");
			user.OrgID = user.getData<int>(dr, "OrgID");
			user.DepartmentID = user.getData<int>(dr, "DepartmentID");
			user.Status = user.getData<string>(dr, "Status");
			user.WorkNumber = user.getData<string>(dr, "WorkNumber");
			user.Title = user.getData<string>(dr, "Title");
			// JoinDate, LeaveDate, RegTime and LastLoginTime are all read as DateTime.
			user.JoinDate = user.getData<DateTime>(dr, "JoinDate");
			user.LeaveDate = user.getData<DateTime>(dr, "LeaveDate");
			user.Position = user.getData<string>(dr, "Position");
			user.Resume = user.getData<string>(dr, "Resume");
			user.EMail = user.getData<string>(dr, "EMail");
			user.IM1 = user.getData<string>(dr, "IM1");
			user.IM2 = user.getData<string>(dr, "IM2");
			user.TelephoneNumberOffice = user.getData<string>(dr, "TelephoneNumberOffice");
			user.TelephoneNumberHome = user.getData<string>(dr, "TelephoneNumberHome");
			user.Mobile = user.getData<string>(dr, "Mobile");
			user.Nationality = user.getData<string>(dr, "Nationality");
			user.Address = user.getData<string>(dr, "Address");
			user.Remark = user.getData<string>(dr, "Remark");
			user.RegIP = user.getData<string>(dr, "RegIP");
			user.RegTime = user.getData<DateTime>(dr, "RegTime");
			// AccountBalance is read as decimal, which keeps the exact balance instead of
			// converting it through floating point.
			user.AccountBalance = user.getData<decimal>(dr, "AccountBalance");
			user.LastLoginTime = user.getData<DateTime>(dr, "LastLoginTime");
			user.ScoreBalance = user.getData<int>(dr, "ScoreBalance");
			user.InviteUserId = user.getData<int>(dr, "InviteUserId");
			return user;
		}

		/// <summary>
		/// Returns null if GetDR yields no row; otherwise that row mapped by DR2Model.
		/// </summary>
		public Model.User GetModel()
		{
			DataRow data = this.GetDR();
			if (data == null)
			{
				return null;
			}
			return DR2Model(data);
		}

		/// <summary>
		/// Row order and count are kept, e.g. a table of five rows yields five users in the same
		/// order. An empty table yields an empty list, and a null table yields null.
		/// </summary>
		public List<Model.User> DT2Model(DataTable dt)
		{
			if (dt == null)
			{
				return null;
			}
			List<Model.User> list = new List<Model.User>();
			foreach (DataRow row in dt.Rows)
			{
				list.Add(DR2Model(row));
			}
			return list;
		}

		/// <summary>
		/// GetDT's result, null included, goes straight to DT2Model.
		/// </summary>
		public List<Model.User> GetModels()
		{
			DataTable dt = this.GetDT();
			return this.DT2Model(dt);
		}

		/// <summary>
		/// Builds 28 parameters, one per column, each named after its column with an @ prefix.
		/// Insert and Update refer to them by these names, so renaming a parameter here means
		/// renaming it in both SQL strings.
		/// </summary>
		protected SqlParameter[] Model2SqlParam(Model.User model)
		{
			List<SqlParameter> list = new List<SqlParameter>();
			list.Add(new SqlParameter("@ID", model.ID));
			list.Add(new SqlParameter("@LoginName", model.LoginName));
			list.Add(new SqlParameter("@NickName", model.NickName));
			list.Add(new SqlParameter("@Password", model.Password));
			list.Add(new SqlParameter("@OrgID", model.OrgID));
			list.Add(new SqlParameter("@DepartmentID", model.DepartmentID));
			list.Add(new SqlParameter("@Status", model.Status));
			list.Add(new SqlParameter("@WorkNumber", model.WorkNumber));
			list.Add(new SqlParameter("@Title", model.Title));
			list.Add(new SqlParameter("@JoinDate", model.JoinDate));
			list.Add(new SqlParameter("@LeaveDate", model.LeaveDate));
			list.Add(new SqlParameter("@Position", model.Position));
			list.Add(new SqlParameter("@Resume", model.Resume));
			list.Add(new SqlParameter("@EMail", model.EMail));
			list.Add(new SqlParameter("@IM1", model.IM1));
			list.Add(new SqlParameter("@IM2", model.IM2));
			list.Add(new SqlParameter("@TelephoneNumberOffice", model.TelephoneNumberOffice));
			list.Add(new SqlParameter("@TelephoneNumberHome", model.TelephoneNumberHome));
			list.Add(new SqlParameter("@Mobile", model.Mobile));
			list.Add(new SqlParameter("@Nationality", model.Nationality));
			list.Add(new SqlParameter("@Address", model.Address));
			list.Add(new SqlParameter("@Remark", model.Remark));
			list.Add(new SqlParameter("@RegIP", model.RegIP));
			list.Add(new SqlParameter("@RegTime", model.RegTime));
			list.Add(new SqlParameter("@AccountBalance", model.AccountBalance));
			list.Add(new SqlParameter("@LastLoginTime", model.LastLoginTime));
			list.Add(new SqlParameter("@ScoreBalance", model.ScoreBalance));
			list.Add(new SqlParameter("@InviteUserId", model.InviteUserId));
			return list.ToArray();
		}

		/// <summary>
		/// NewRow gives the row dt's schema without adding it to dt. A column name that dt lacks
		/// makes the DataRow indexer throw ArgumentException.
		/// </summary>
		protected DataRow Model2DR(DataTable dt, Model.User model)
		{
			DataRow dataRow = dt.NewRow();
			dataRow["ID"] = model.ID;
			dataRow["LoginName"] = model.LoginName;
			dataRow["NickName"] = model.NickName;
			dataRow["Password"] = model.Password;
			dataRow["OrgID"] = model.OrgID;
			dataRow["DepartmentID"] = model.DepartmentID;
			dataRow["Status"] = model.Status;
			dataRow["WorkNumber"] = model.WorkNumber;
			dataRow["Title"] = model.Title;
			dataRow["JoinDate"] = model.JoinDate;
			dataRow["LeaveDate"] = model.LeaveDate;
			dataRow["Position"] = model.Position;
			dataRow["Resume"] = model.Resume;
			dataRow["EMail"] = model.EMail;
			dataRow["IM1"] = model.IM1;
			dataRow["IM2"] = model.IM2;
			dataRow["TelephoneNumberOffice"] = model.TelephoneNumberOffice;
			dataRow["TelephoneNumberHome"] = model.TelephoneNumberHome;
			dataRow["Mobile"] = model.Mobile;
			dataRow["Nationality"] = model.Nationality;
			dataRow["Address"] = model.Address;
			dataRow["Remark"] = model.Remark;
			dataRow["RegIP"] = model.RegIP;
			dataRow["RegTime"] = model.RegTime;
			dataRow["AccountBalance"] = model.AccountBalance;
			dataRow["LastLoginTime"] = model.LastLoginTime;
			dataRow["ScoreBalance"] = model.ScoreBalance;
			dataRow["InviteUserId"] = model.InviteUserId;
			return dataRow;
		}

		/// <summary>
		/// The models' rows are appended after whatever rows GetDT's table already held, in list
		/// order.
		/// </summary>
		public DataTable Model2DT(List<Model.User> listModel)
		{
			DataTable dataTable = this.GetDT();
			foreach (Model.User listModel2 in listModel)
			{
				DataRow dataRow = this.Model2DR(dataTable, listModel2);
				dataTable.Rows.Add(dataRow);
			}
			return dataTable;
		}

		public bool Insert(Model.User entity)
		{
			// Lists 27 columns; ID is left out, so entity.ID has no effect on the inserted row.
			// The column and value lists must stay in the same order, because SQL pairs them by
			// position.
			string sql = string.Format("\r\nInsert Into {0}(LoginName,NickName,Password,OrgID,DepartmentID,Status,WorkNumber,Title,JoinDate,LeaveDate,Position,Resume,EMail,IM1,IM2,TelephoneNumberOffice,TelephoneNumberHome,Mobile,Nationality,Address,Remark,RegIP,RegTime,AccountBalance,LastLoginTime,ScoreBalance,InviteUserId) \r\nValues(@LoginName,@NickName,@Password,@OrgID,@DepartmentID,@Status,@WorkNumber,@Title,@JoinDate,@LeaveDate,@Position,@Resume,@EMail,@IM1,@IM2,@TelephoneNumberOffice,@TelephoneNumberHome,@Mobile,@Nationality,@Address,@Remark,@RegIP,@RegTime,@AccountBalance,@LastLoginTime,@ScoreBalance,@InviteUserId)", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Update(Model.User entity)
		{
			// Every column except ID is overwritten from entity for the row whose ID matches,
			// including Password, AccountBalance and RegTime. A model loaded with GetModel, then
			// changed and passed back, keeps the other values intact.
			string sql = string.Format("\r\nUpdate {0} Set \r\nLoginName=@LoginName,NickName=@NickName,Password=@Password,OrgID=@OrgID,DepartmentID=@DepartmentID,Status=@Status,WorkNumber=@WorkNumber,Title=@Title,JoinDate=@JoinDate,LeaveDate=@LeaveDate,Position=@Position,Resume=@Resume,EMail=@EMail,IM1=@IM1,IM2=@IM2,TelephoneNumberOffice=@TelephoneNumberOffice,TelephoneNumberHome=@TelephoneNumberHome,Mobile=@Mobile,Nationality=@Nationality,Address=@Address,Remark=@Remark,RegIP=@RegIP,RegTime=@RegTime,AccountBalance=@AccountBalance,LastLoginTime=@LastLoginTime,ScoreBalance=@ScoreBalance,InviteUserId=@InviteUserId\r\nWhere ID=@Id", this._from);
			SqlParameter[] paraArray = this.Model2SqlParam(entity);
			return this.Execute(sql, paraArray);
		}

		public bool Delete(int id)
		{
			// T-SQL allows DELETE without FROM. The id is bound as a parameter, not concatenated
			// into the text.
			string sql = string.Format("Delete {0} Where ID=@ID", this._from);
			return this.Execute(sql, new SqlParameter[] { new SqlParameter("@ID", id) });
		}

		public void filter4ID(int id)
		{
			// Only the column name and value are passed; how the condition shapes later reads is
			// up to the base appendIntWhere4Equal.
			this.appendIntWhere4Equal("ID", id);
		}
	}
}
