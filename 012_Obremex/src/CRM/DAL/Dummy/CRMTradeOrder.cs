/*
 * Maps rows of the table named in _from to TradeOrderModel objects and back, and runs
 * parameterised insert, update and delete statements against that table through the inherited
 * Execute method. Reads go through the inherited GetDR and GetDT, whose rows DR2Model converts one
 * at a time and DT2Model converts as a list. Insert and Update share one parameter array built by
 * Model2SqlParam, and Model2DT builds rows with Model2DR. filter4ID hands an ID condition to the
 * inherited appendIntWhere4Equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Common;
using Obremex.CommonLib.Architecture;
using Obremex.CRM.Model;
using TradeOrderModel = Obremex.CRM.Model.CRMTradeOrder;

namespace Obremex.CRM.DAL.Dummy
{
	/// <summary>
	/// CRMTradeOrder:XXX表 数据类
	/// </summary>
	public class CRMTradeOrder : DALObject
	{
		/// <summary>
		/// 构造 
		/// </summary>
		public CRMTradeOrder() : base()
		{
			// Table name that string.Format puts in place of {0} in Insert, Update and Delete, so
			// changing it retargets all three statements.
			_from ="CRMTradeOrder";
		}

        #region 领域对象转换

        /// <summary>
        /// 将DataRow转为Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static TradeOrderModel DR2Model(DataRow dr)
        {
            // A null row gives a null model instead of throwing, so GetModel and DT2Model can pass
            // rows through unchecked.
            if (dr == null)
            {
                return null;
            }

            TradeOrderModel model = new TradeOrderModel();

            // Each column is read by name through the model's inherited getData with its CLR type,
            // so a renamed column must be changed here, in Model2SqlParam and in Model2DR.
            model.ID = model.getData<int>(dr, "ID");
            model.LoginName = model.getData<System.String>(dr, "LoginName");
            model.FromName = model.getData<System.String>(dr, "FromName");
            model.FromId = model.getData<System.String>(dr, "FromId");
            model.BizTime = model.getData<System.DateTime>(dr, "BizTime");
            model.OpUserId = model.getData<System.Int32>(dr, "OpUserId");
            model.OpTime = model.getData<System.DateTime>(dr, "OpTime");
            model.BizAmount = model.getData<System.Decimal>(dr, "BizAmount");
            model.SettleAmount = model.getData<System.Decimal>(dr, "SettleAmount");
            model.BalanceAmount = model.getData<System.Decimal>(dr, "BalanceAmount");
            model.Remark = model.getData<System.String>(dr, "Remark");
            model.Status = model.getData<System.String>(dr, "Status");

            return model;
        }

        /// <summary>
        /// 查询记录ID 对应的记录
        /// </summary>
        /// <returns></returns>
        public TradeOrderModel GetModel()
        {
            // Returns null when GetDR gives no row, and otherwise exactly what DR2Model builds.
            DataRow dr = GetDR();

            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);

        }

        /// <summary>
        /// 将DataTable转为Model
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<TradeOrderModel> DT2Model(DataTable dt)
        {
            // A null table yields null, not an empty list, while a table with zero rows yields an
            // empty list, so callers must tell the two apart.
            if (dt == null)
            {
                return null;
            }

            List<TradeOrderModel> listModel = new List<TradeOrderModel>();

            // Models are added in the table's row order, one per row; three rows give a
            // three-element list.
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;

        }

        /// <summary>
        /// 查询 符合条件的记录
        /// </summary>
        /// <returns></returns>
        public List<TradeOrderModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 将Model转为SqlParameter
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(TradeOrderModel model)
        {
            // One array serves Insert and Update, so every placeholder used by either statement
            // must appear here; a null string property is passed as a null value, which DALObject
            // sends as DBNull, so the column is set to NULL.
            List<SqlParameter> parms = new List<SqlParameter>() { 
                new SqlParameter("@ID", model.ID), 
                new SqlParameter("@LoginName", model.LoginName), 
                new SqlParameter("@FromName", model.FromName), 
                new SqlParameter("@FromId", model.FromId), 
                new SqlParameter("@BizTime", model.BizTime), 
                new SqlParameter("@OpUserId", model.OpUserId), 
                new SqlParameter("@OpTime", model.OpTime), 
                new SqlParameter("@BizAmount", model.BizAmount), 
                new SqlParameter("@SettleAmount", model.SettleAmount), 
                new SqlParameter("@BalanceAmount", model.BalanceAmount), 
                new SqlParameter("@Remark", model.Remark), 
                new SqlParameter("@Status", model.Status), 

            };

            // Returns a fresh array on each call, so Insert and Update never share SqlParameter
            // instances.
            return parms.ToArray();
        }

         /// <summary>
        /// 将Model转为DataRow
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected DataRow Model2DR(DataTable dt,TradeOrderModel model)
        {
            // NewRow takes the table's schema but does not attach the row; the caller must add it,
            // as Model2DT does.
            DataRow dr = dt.NewRow();

            // Each name must be a column of dt, because the DataRow indexer throws
            // ArgumentException for an unknown column.
            dr["ID"] = model.ID; 
            dr["LoginName"] = model.LoginName; 
            dr["FromName"] = model.FromName; 
            dr["FromId"] = model.FromId; 
            dr["BizTime"] = model.BizTime; 
            dr["OpUserId"] = model.OpUserId; 
            dr["OpTime"] = model.OpTime; 
            dr["BizAmount"] = model.BizAmount; 
            dr["SettleAmount"] = model.SettleAmount; 
            dr["BalanceAmount"] = model.BalanceAmount; 
            dr["Remark"] = model.Remark; 
            dr["Status"] = model.Status; 

            return dr;
        }

        /// <summary>
        /// 将Model转为DataTable
        /// </summary>
        /// <param name="listModel"></param>
        /// <returns></returns>
        public DataTable Model2DT(List<TradeOrderModel> listModel)
        {
            // The table from GetDT supplies the column schema that Model2DR writes into, and new
            // rows are appended after any rows it already holds.
            DataTable dt=GetDT();

            // A null list throws NullReferenceException here, while an empty list returns the
            // GetDT table unchanged.
            foreach(TradeOrderModel model in listModel)
	        {
                DataRow dr = Model2DR(dt, model);

                dt.Rows.Add(dr);
	        }
            
            return dt;
        }

        #endregion


        #region 数据库方法

		/// <summary>
		/// 新增 记录
		/// </summary>
		/// <param name="entity"></param>
		/// <returns>是否成功</returns>
		public bool Insert(TradeOrderModel entity)
		{
			// ID is left out of the column list, so the @ID entry from Model2SqlParam is passed
			// but not referenced by this statement.
			string sql = string.Format(@"
Insert Into {0}(LoginName,FromName,FromId,BizTime,OpUserId,OpTime,BizAmount,SettleAmount,BalanceAmount,Remark,Status) 
Values(@LoginName,@FromName,@FromId,@BizTime,@OpUserId,@OpTime,@BizAmount,@SettleAmount,@BalanceAmount,@Remark,@Status)", _from);

            SqlParameter[] parms = Model2SqlParam(entity);

			// The result is whatever Execute returns; this method adds no check of its own.
			return Execute(sql, parms);
			
		}

		/// <summary>
		/// 根据对象更新 记录
		/// </summary>
		public bool Update(TradeOrderModel entity)
		{
			// Every column except ID is overwritten from the entity, so fields left at their
			// defaults overwrite the stored values.
			string sql = string.Format(@"
Update {0} Set 
LoginName=@LoginName,FromName=@FromName,FromId=@FromId,BizTime=@BizTime,OpUserId=@OpUserId,OpTime=@OpTime,BizAmount=@BizAmount,SettleAmount=@SettleAmount,BalanceAmount=@BalanceAmount,Remark=@Remark,Status=@Status
Where ID=@Id", _from);

			// The same array as Insert, whose ID entry chooses the row to update.
			SqlParameter[] parms = Model2SqlParam(entity);

			return Execute(sql, parms);
		}

		/// <summary>
		/// 根据ID删除 记录
		/// </summary>
		public bool Delete(int id)
		{
			// Only the table name is formatted into the text, and the id goes in as a parameter.
			string sql = string.Format("Delete {0} Where ID=@ID", _from);
			SqlParameter[] parms = new SqlParameter[] { 
				new SqlParameter("@ID", id), 
			};

			return Execute(sql, parms);

        }

        #endregion

        #region 查询方法

		/// <summary>
		/// 按照ID查询记录
		/// </summary>
		public void filter4ID(int id)
		{
			// Passes the column name and the value to the inherited appendIntWhere4Equal, which is
			// all this method does.
			appendIntWhere4Equal("ID", id);
		}

        #endregion

    }
}
