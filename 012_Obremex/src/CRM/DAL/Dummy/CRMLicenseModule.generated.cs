/*
 * Maps rows of the CRMLicenseModule table, each holding a LicenseId, a ModuleId and the module's
 * name and number, to CRM.Model.CRMLicenseModule objects and back, and inserts, updates and
 * deletes them through DALObject. Reads go from GetDR or GetDT through DR2Model, and writes turn a
 * model into parameters in Model2SqlParam for Execute. The constructor sets the inherited _from
 * field, which the SQL methods format in as the table name.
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
    public class CRMLicenseModule : DALObject
    {
        #region Common Function

        /// <summary>
        /// 构造函数
        /// </summary>
        public CRMLicenseModule()
        {
            // Insert, Update and Delete splice this value into their statement text, so it has to
            // be the exact table name.
            _from = "CRMLicenseModule";
        }


        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <param name="dr">DataRow对象</param>
        /// <returns>返回Model对象</returns>
        public static CRM.Model.CRMLicenseModule DR2Model(DataRow dr)
        {
            // A null row yields a null model.
            if (dr == null)
            {
                return null;
            }

            CRM.Model.CRMLicenseModule item = new CRM.Model.CRMLicenseModule();
            // Five columns are read by name via getData<T> on the new model and cast to the
            // property types; the names must match the table.
            item.ID = (int)item.getData<int>(dr, "ID");
            item.LicenseId = (int)item.getData<int>(dr, "LicenseId");
            item.ModuleId = (int)item.getData<int>(dr, "ModuleId");
            item.ModuleName = (String)item.getData<String>(dr, "ModuleName");
            item.ModuleNumber = (String)item.getData<String>(dr, "ModuleNumber");
            return item;
        }

        /// <summary>
        /// DataRow转换到Model对象转换
        /// </summary>
        /// <returns>返回Model对象</returns>
        public CRM.Model.CRMLicenseModule GetModel()
        {
            // GetDR returns one row or null, and null becomes a null model.
            DataRow drResult = base.GetDR();

            if (drResult == null)
            {
                return null;
            }
            return CRMLicenseModule.DR2Model(drResult);
        }

        public List<CRM.Model.CRMLicenseModule> DT2Model(DataTable dt)
        {
            // A null table yields null rather than an empty list, so GetModels may return null.
            if (dt == null)
            {
                return null;
            }

            List<CRM.Model.CRMLicenseModule> listModel = new List<CRM.Model.CRMLicenseModule>();
            foreach (DataRow dr in dt.Rows)
			{
				listModel.Add(CRMLicenseModule.DR2Model(dr));
			}

            return listModel;
        }

        public List<CRM.Model.CRMLicenseModule> GetModels()
        {
            return this.DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(CRM.Model.CRMLicenseModule model)
        {
            List<SqlParameter> plist = new List<SqlParameter>();
            plist.Add(new SqlParameter("@ID", model.ID));
            plist.Add(new SqlParameter("@LicenseId", model.LicenseId));
            plist.Add(new SqlParameter("@ModuleId", model.ModuleId));
            plist.Add(new SqlParameter("@ModuleName", model.ModuleName));
            plist.Add(new SqlParameter("@ModuleNumber", model.ModuleNumber));

            return plist.ToArray();
        }
        
        protected DataRow Model2DR(DataTable dt, CRM.Model.CRMLicenseModule model)
        {
            // The row follows dt's schema and is attached only by the Rows.Add in Model2DT; a
            // column missing from dt makes the indexer throw ArgumentException.
            DataRow row = dt.NewRow();
            row["ID"] = model.ID;
            row["LicenseId"] = model.LicenseId;
            row["ModuleId"] = model.ModuleId;
            row["ModuleName"] = model.ModuleName;
            row["ModuleNumber"] = model.ModuleNumber;
            return row;
        }

        /// <summary>
        /// Rows are appended after those GetDT returned: 4 rows and 2 models give a table of 6
        /// rows. A null list throws NullReferenceException.
        /// </summary>
        public DataTable Model2DT(List<CRM.Model.CRMLicenseModule> listModel)
        {
            DataTable dt = GetDT();
            foreach (CRM.Model.CRMLicenseModule model in listModel)
            {
                DataRow row = Model2DR(dt, model);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

        #region SQL Command

        public bool Insert(CRM.Model.CRMLicenseModule entity)
        {
            // Only the four non-key columns are written; the model's ID is not.
            string sSql = string.Format(@"
Insert Into {0}(LicenseId,ModuleId,ModuleName,ModuleNumber) 
Values(@LicenseId,@ModuleId,@ModuleName,@ModuleNumber)", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }


        public bool Update(CRM.Model.CRMLicenseModule entity)
        {
            // All four non-key columns are overwritten from the model, even ones the caller left
            // unset.
            string sSql = string.Format(@"
Update {0} Set 
LicenseId=@LicenseId,ModuleId=@ModuleId,ModuleName=@ModuleName,ModuleNumber=@ModuleNumber
Where ID=@Id", _from);
            
            SqlParameter[] paramArray = Model2SqlParam(entity);
            
            return Execute(sSql, paramArray);
        }

        /// <summary>
        /// 根据主键删除数据
        /// </summary>  
        public bool Delete(int id)
        {
            // DELETE without FROM is valid T-SQL; the key is passed as @ID.
            string sSql = string.Format("Delete {0} Where ID=@ID", _from);
            
            SqlParameter[] paramArray = new SqlParameter[]
            {
                new SqlParameter("@ID", id)
            };
            
            return Execute(sSql, paramArray);
        }
    
        /// <summary>
        /// Only forwards column ID and the value to the base class's appendIntWhere4Equal.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
        #endregion
    }
}
