/*
 * Maps rows of the CRMLicense table to CRM.Model.CRMLicense objects and back, and runs insert,
 * update and delete statements on that table through the DALObject base class. Reads go from the
 * base class's GetDR or GetDT through DR2Model, one model per row. Writes turn a model into named
 * parameters in Model2SqlParam, and Execute runs them with the SQL text. The constructor stores
 * the table name in the inherited _from field, which the insert, update and delete statements
 * need. filter4ID hands an equality condition on ID to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Common;
using Obremex.CRM.Model.Dummy;

namespace Obremex.CRM.DAL.Dummy
{
    /// <summary>
    /// Inside this class the bare name CRMLicense means the data-access class itself, so the model
    /// type is written as CRM.Model.CRMLicense, which resolves through the enclosing Obremex
    /// namespace to Obremex.CRM.Model.
    /// </summary>
    public class CRMLicense : DALObject
    {
        #region Common Function

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicense()
        {
            // A table name cannot be an SQL parameter, so Insert, Update and Delete splice _from
            // into their text with string.Format, while every column value travels as a parameter.
            _from = "CRMLicense";
        }


        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <param name="dr">DataRow对象</param>
        /// <returns>返回Model对象</returns>
        public static CRM.Model.CRMLicense DR2Model(DataRow dr)
        {
            // Callers get a null model back for a null row instead of an exception.
            if (dr == null)
            {
                return null;
            }

            CRM.Model.CRMLicense item = new CRM.Model.CRMLicense();
            // Each of the 22 columns is read by name through getData<T>, called on the new model,
            // and cast to the property's type; these names must match the table's columns.
            item.ID = (int)item.getData<int>(dr, "ID");
            item.UserId = (int)item.getData<int>(dr, "UserId");
            item.AgentUserId = (int)item.getData<int>(dr, "AgentUserId");
            item.ProductId = (int)item.getData<int>(dr, "ProductId");
            item.ProductCode = (String)item.getData<String>(dr, "ProductCode");
            item.ProductName = (String)item.getData<String>(dr, "ProductName");
            item.SerialNumber = (String)item.getData<String>(dr, "SerialNumber");
            item.SerialName = (String)item.getData<String>(dr, "SerialName");
            item.PeriodNumber = (String)item.getData<String>(dr, "PeriodNumber");
            item.PeriodName = (String)item.getData<String>(dr, "PeriodName");
            item.ModuleName = (String)item.getData<String>(dr, "ModuleName");
            item.ModuleNumber = (String)item.getData<String>(dr, "ModuleNumber");
            item.PeriodCount = (int)item.getData<int>(dr, "PeriodCount");
            // Both dates are cast to non-nullable DateTime, so the model has no way to hold a
            // missing date as null.
            item.EffectDate = (DateTime)item.getData<DateTime>(dr, "EffectDate");
            item.ExpireDate = (DateTime)item.getData<DateTime>(dr, "ExpireDate");
            item.OnlineCount = (int)item.getData<int>(dr, "OnlineCount");
            item.BindCount = (int)item.getData<int>(dr, "BindCount");
            item.OrderFrom = (String)item.getData<String>(dr, "OrderFrom");
            item.OrderNumber = (String)item.getData<String>(dr, "OrderNumber");
            item.Disable = (int)item.getData<int>(dr, "Disable");
            item.Status = (String)item.getData<String>(dr, "Status");
            item.Remark = (String)item.getData<String>(dr, "Remark");

            return item;
        }

        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <returns>返回Model对象</returns>
        public CRM.Model.CRMLicense GetModel()
        {
            // GetDR returns a single DataRow or null, so at most one row is mapped, and null is
            // passed on as a null model.
            DataRow drResult = base.GetDR();

            if (drResult == null)
            {
                return null;
            }
            return CRMLicense.DR2Model(drResult);
        }

        /// <summary>
        /// Converts the rows in table order; a null table gives an empty list rather than null.
        /// </summary>
        public List<CRM.Model.CRMLicense> DT2Model(DataTable dt)
        {
            List<CRM.Model.CRMLicense> listModel = new List<CRM.Model.CRMLicense>();

            if (dt == null)
            {
                return listModel;
            }

            foreach (DataRow dr in dt.Rows)
			{
				listModel.Add(CRMLicense.DR2Model(dr));
			}

            return listModel;
        }

        /// <summary>
        /// Because DT2Model here turns a null table into an empty list, this method never returns
        /// null and callers can iterate its result directly.
        /// </summary>
        public List<CRM.Model.CRMLicense> GetModels()
        {
            return this.DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(CRM.Model.CRMLicense model)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@ID", model.ID));
            plist.Add(new SqlParameter("@UserId", model.UserId));
            plist.Add(new SqlParameter("@AgentUserId", model.AgentUserId));
            plist.Add(new SqlParameter("@ProductId", model.ProductId));
            plist.Add(new SqlParameter("@ProductCode", model.ProductCode));
            plist.Add(new SqlParameter("@ProductName", model.ProductName));
            plist.Add(new SqlParameter("@SerialNumber", model.SerialNumber));
            plist.Add(new SqlParameter("@SerialName", model.SerialName));
            plist.Add(new SqlParameter("@PeriodNumber", model.PeriodNumber));
            plist.Add(new SqlParameter("@PeriodName", model.PeriodName));
            plist.Add(new SqlParameter("@ModuleName", model.ModuleName));
            plist.Add(new SqlParameter("@ModuleNumber", model.ModuleNumber));
            plist.Add(new SqlParameter("@PeriodCount", model.PeriodCount));
            // Dates are passed as DateTime; an unset DateTime.MinValue, below the range SQL
            // Server's datetime type accepts, is sent as NULL by DALObject.
            plist.Add(new SqlParameter("@EffectDate", model.EffectDate));
            plist.Add(new SqlParameter("@ExpireDate", model.ExpireDate));
            plist.Add(new SqlParameter("@OnlineCount", model.OnlineCount));
            plist.Add(new SqlParameter("@BindCount", model.BindCount));
            plist.Add(new SqlParameter("@OrderFrom", model.OrderFrom));
            plist.Add(new SqlParameter("@OrderNumber", model.OrderNumber));
            plist.Add(new SqlParameter("@Disable", model.Disable));
            plist.Add(new SqlParameter("@Status", model.Status));
            plist.Add(new SqlParameter("@Remark", model.Remark));

            return plist.ToArray();
        }
        
        /// <summary>
        /// NewRow builds a row from dt's columns without attaching it; Model2DT attaches it. Every
        /// column named here must exist in dt, or the string indexer throws ArgumentException.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, CRM.Model.CRMLicense model)
        {
            DataRow row = dt.NewRow();
            row["ID"] = model.ID;
            row["UserId"] = model.UserId;
            row["AgentUserId"] = model.AgentUserId;
            row["ProductId"] = model.ProductId;
            row["ProductCode"] = model.ProductCode;
            row["ProductName"] = model.ProductName;
            row["SerialNumber"] = model.SerialNumber;
            row["SerialName"] = model.SerialName;
            row["PeriodNumber"] = model.PeriodNumber;
            row["PeriodName"] = model.PeriodName;
            row["ModuleName"] = model.ModuleName;
            row["ModuleNumber"] = model.ModuleNumber;
            row["PeriodCount"] = model.PeriodCount;
            row["EffectDate"] = model.EffectDate;
            row["ExpireDate"] = model.ExpireDate;
            row["OnlineCount"] = model.OnlineCount;
            row["BindCount"] = model.BindCount;
            row["OrderFrom"] = model.OrderFrom;
            row["OrderNumber"] = model.OrderNumber;
            row["Disable"] = model.Disable;
            row["Status"] = model.Status;
            row["Remark"] = model.Remark;
            return row;
        }

        /// <summary>
        /// Starts from the table GetDT returns, so its schema supplies the columns and any rows it
        /// already held stay ahead of the new ones: 3 rows from GetDT plus 2 models give a table of
        /// 5 rows. A null list throws NullReferenceException in the foreach.
        /// </summary>
        public DataTable Model2DT(List<CRM.Model.CRMLicense> listModel)
        {
            DataTable dt = GetDT();
            foreach (CRM.Model.CRMLicense model in listModel)
            {
                DataRow row = Model2DR(dt, model);
                // Without this Rows.Add the row stays detached and is missing from the returned
                // table.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

        #region SQL Command

        public bool Insert(CRM.Model.CRMLicense entity)
        {
            // ID is left out of the column list, so the model's ID value is not written; the bool
            // result is whatever Execute reports.
            string sSql = string.Format(@"
Insert Into {0}(UserId,AgentUserId,ProductId,ProductCode,ProductName,SerialNumber,SerialName,PeriodNumber,PeriodName,ModuleName,ModuleNumber,PeriodCount,EffectDate,ExpireDate,OnlineCount,BindCount,OrderFrom,OrderNumber,Disable,Status,Remark) 
Values(@UserId,@AgentUserId,@ProductId,@ProductCode,@ProductName,@SerialNumber,@SerialName,@PeriodNumber,@PeriodName,@ModuleName,@ModuleNumber,@PeriodCount,@EffectDate,@ExpireDate,@OnlineCount,@BindCount,@OrderFrom,@OrderNumber,@Disable,@Status,@Remark)", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }


        public bool Update(CRM.Model.CRMLicense entity)
        {
            // Every column except ID is set from the model, so fields the caller never filled are
            // written over the stored values too.
            string sSql = string.Format(@"
Update {0} Set 
UserId=@UserId,AgentUserId=@AgentUserId,ProductId=@ProductId,ProductCode=@ProductCode,ProductName=@ProductName,SerialNumber=@SerialNumber,SerialName=@SerialName,PeriodNumber=@PeriodNumber,PeriodName=@PeriodName,ModuleName=@ModuleName,ModuleNumber=@ModuleNumber,PeriodCount=@PeriodCount,EffectDate=@EffectDate,ExpireDate=@ExpireDate,OnlineCount=@OnlineCount,BindCount=@BindCount,OrderFrom=@OrderFrom,OrderNumber=@OrderNumber,Disable=@Disable,Status=@Status,Remark=@Remark
Where ID=@Id", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }

        /// <summary>
        /// 根据主键删除数据
        /// </summary>  
        public bool Delete(int id)
        {
            // T-SQL accepts DELETE without FROM; the key goes in as @ID and only the table name is
            // formatted into the text.
            string sSql = string.Format("Delete {0} Where ID=@ID", _from);
            
            SqlParameter[] paramArray = new SqlParameter[]
            {
                new SqlParameter("@ID", id)
            };
            
            return Execute(sSql, paramArray);
        }
    
        /// <summary>
        /// Only forwards column ID and the value to DALObject's appendIntWhere4Equal; no query runs
        /// here.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
        #endregion
    }
}
