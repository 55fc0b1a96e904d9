/*
 * Maps rows of the CRMLicenseBindLog table to CRM.Model.CRMLicenseBindLog objects and back, and
 * runs insert, update and delete statements on it through DALObject. Rows from the base class's
 * GetDR or GetDT go through DR2Model, while a model to be written becomes named parameters in
 * Model2SqlParam before Execute runs the SQL. The constructor puts the table name in the inherited
 * _from field that the SQL methods format in. DT2Model here returns null for a null table, where
 * the CRMLicense mapper returns an empty list.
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
    public class CRMLicenseBindLog : DALObject
    {
        #region Common Function

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicenseBindLog()
        {
            // Insert, Update and Delete splice _from into their SQL with string.Format, since a
            // table name cannot be passed as a parameter.
            _from = "CRMLicenseBindLog";
        }


        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <param name="dr">DataRow对象</param>
        /// <returns>返回Model对象</returns>
        public static CRM.Model.CRMLicenseBindLog DR2Model(DataRow dr)
        {
            // A null row yields a null model rather than an exception.
            if (dr == null)
            {
                return null;
            }

            CRM.Model.CRMLicenseBindLog item = new CRM.Model.CRMLicenseBindLog();
            // Each of the 13 columns is fetched by name with getData<T> on the new model and cast;
            // OpTime becomes a non-nullable DateTime.
            item.ID = (int)item.getData<int>(dr, "ID");
            item.UserId = (int)item.getData<int>(dr, "UserId");
            item.MachineCode = (String)item.getData<String>(dr, "MachineCode");
            item.OrgMCType = (String)item.getData<String>(dr, "OrgMCType");
            item.OrgMCCode = (String)item.getData<String>(dr, "OrgMCCode");
            item.ProductId = (int)item.getData<int>(dr, "ProductId");
            item.ProductCode = (String)item.getData<String>(dr, "ProductCode");
            item.SerialNumber = (String)item.getData<String>(dr, "SerialNumber");
            item.LicenseCode = (String)item.getData<String>(dr, "LicenseCode");
            item.Remark = (String)item.getData<String>(dr, "Remark");
            item.OpTime = (DateTime)item.getData<DateTime>(dr, "OpTime");
            item.OpIp = (String)item.getData<String>(dr, "OpIp");
            item.OpMan = (String)item.getData<String>(dr, "OpMan");
            return item;
        }

        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <returns>返回Model对象</returns>
        public CRM.Model.CRMLicenseBindLog GetModel()
        {
            // GetDR returns one DataRow or null, and null is passed on as a null model.
            DataRow drResult = base.GetDR();

            if (drResult == null)
            {
                return null;
            }
            return CRMLicenseBindLog.DR2Model(drResult);
        }

        public List<CRM.Model.CRMLicenseBindLog> DT2Model(DataTable dt)
        {
            // A null table returns null, not an empty list, so GetModels can return null and its
            // callers must check before iterating.
            if (dt == null)
            {
                return null;
            }

            List<CRM.Model.CRMLicenseBindLog> listModel = new List<CRM.Model.CRMLicenseBindLog>();
            foreach (DataRow dr in dt.Rows)
			{
				listModel.Add(CRMLicenseBindLog.DR2Model(dr));
			}

            return listModel;
        }

        public List<CRM.Model.CRMLicenseBindLog> GetModels()
        {
            return this.DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(CRM.Model.CRMLicenseBindLog model)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@ID", model.ID));
            plist.Add(new SqlParameter("@UserId", model.UserId));
            plist.Add(new SqlParameter("@MachineCode", model.MachineCode));
            plist.Add(new SqlParameter("@OrgMCType", model.OrgMCType));
            plist.Add(new SqlParameter("@OrgMCCode", model.OrgMCCode));
            plist.Add(new SqlParameter("@ProductId", model.ProductId));
            plist.Add(new SqlParameter("@ProductCode", model.ProductCode));
            plist.Add(new SqlParameter("@SerialNumber", model.SerialNumber));
            plist.Add(new SqlParameter("@LicenseCode", model.LicenseCode));
            plist.Add(new SqlParameter("@Remark", model.Remark));
            plist.Add(new SqlParameter("@OpTime", model.OpTime));
            plist.Add(new SqlParameter("@OpIp", model.OpIp));
            plist.Add(new SqlParameter("@OpMan", model.OpMan));

            return plist.ToArray();
        }
        
        /// <summary>
        /// The row takes dt's schema but is not attached; each column named here must exist in dt,
        /// or the string indexer throws ArgumentException.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, CRM.Model.CRMLicenseBindLog model)
        {
            DataRow row = dt.NewRow();
            row["ID"] = model.ID;
            row["UserId"] = model.UserId;
            row["MachineCode"] = model.MachineCode;
            row["OrgMCType"] = model.OrgMCType;
            row["OrgMCCode"] = model.OrgMCCode;
            row["ProductId"] = model.ProductId;
            row["ProductCode"] = model.ProductCode;
            row["SerialNumber"] = model.SerialNumber;
            row["LicenseCode"] = model.LicenseCode;
            row["Remark"] = model.Remark;
            row["OpTime"] = model.OpTime;
            row["OpIp"] = model.OpIp;
            row["OpMan"] = model.OpMan;
            return row;
        }

        /// <summary>
        /// Appends one row per model after whatever rows GetDT returned: 2 rows plus 3 models give
        /// 5. A null list throws NullReferenceException.
        /// </summary>
        public DataTable Model2DT(List<CRM.Model.CRMLicenseBindLog> listModel)
        {
            DataTable dt = GetDT();
            foreach (CRM.Model.CRMLicenseBindLog model in listModel)
            {
                DataRow row = Model2DR(dt, model);
                // Without Rows.Add the new row stays detached and is missing from the result.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

        #region SQL Command

        public bool Insert(CRM.Model.CRMLicenseBindLog entity)
        {
            // ID is not in the column list, so the model's ID is not written by this statement.
            string sSql = string.Format(@"
Insert Into {0}(UserId,MachineCode,OrgMCType,OrgMCCode,ProductId,ProductCode,SerialNumber,LicenseCode,Remark,OpTime,OpIp,OpMan) 
Values(@UserId,@MachineCode,@OrgMCType,@OrgMCCode,@ProductId,@ProductCode,@SerialNumber,@LicenseCode,@Remark,@OpTime,@OpIp,@OpMan)", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }


        public bool Update(CRM.Model.CRMLicenseBindLog entity)
        {
            // All columns other than ID, the operator time, IP and name included, are overwritten
            // from the model.
            string sSql = string.Format(@"
Update {0} Set 
UserId=@UserId,MachineCode=@MachineCode,OrgMCType=@OrgMCType,OrgMCCode=@OrgMCCode,ProductId=@ProductId,ProductCode=@ProductCode,SerialNumber=@SerialNumber,LicenseCode=@LicenseCode,Remark=@Remark,OpTime=@OpTime,OpIp=@OpIp,OpMan=@OpMan
Where ID=@Id", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }

        /// <summary>
        /// 根据主键删除数据
        /// </summary>  
        public bool Delete(int id)
        {
            // The key goes in as @ID; only the table name is formatted into the text.
            string sSql = string.Format("Delete {0} Where ID=@ID", _from);
            
            SqlParameter[] paramArray = new SqlParameter[]
            {
                new SqlParameter("@ID", id)
            };
            
            return Execute(sSql, paramArray);
        }
    
        /// <summary>
        /// Passes column ID and the value to appendIntWhere4Equal in DALObject; no query runs here.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
        #endregion
    }
}
