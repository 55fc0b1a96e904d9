/*
 * Handles FrameworkSetting rows, which carry a key, a value and descriptive fields per OrgID and
 * ProductID, converting them to and from Setting models and writing them with parameterized SQL.
 * The constructor sets the inherited _from, which is formatted into each statement. Reads pass the
 * inherited GetDR or GetDT through DR2Model or DT2Model. Writes build nine parameters with
 * Model2SqlParam and return the inherited Execute's bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obremex.CommonLib.Architecture;
using Obremex.Framework.Model;

using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
    public class Setting : DALObject
    {
        public Setting()
        {
            _from = "FrameworkSetting";
        }

        /// <summary>
        /// Null row in, null out. The int columns ID, OrgID and ProductID and the string columns
        /// are read by name through the model's getData.
        /// </summary>
        public static Obremex.Framework.Model.Setting DR2Model(DataRow dr)
        {
            if (dr == null) return null;

            Obremex.Framework.Model.Setting entity = new Obremex.Framework.Model.Setting();

            entity.ID = entity.getData<int>(dr, "ID");
            entity.OrgID = entity.getData<int>(dr, "OrgID");
            entity.Key = entity.getData<string>(dr, "Key");
            entity.Value = entity.getData<string>(dr, "Value");
            entity.Name = entity.getData<string>(dr, "Name");
            entity.ProductID = entity.getData<int>(dr, "ProductID");
            entity.CategoryBizCode = entity.getData<string>(dr, "CategoryBizCode");
            entity.Description = entity.getData<string>(dr, "Description");
            entity.Remark = entity.getData<string>(dr, "Remark");
            

            return entity;
        }

        public Obremex.Framework.Model.Setting GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
                        
            return DR2Model(dr);
            
        }

        /// <summary>
        /// A null table returns null and an empty table returns an empty list. Each row yields one
        /// model, in table order.
        /// </summary>
        public List<Obremex.Framework.Model.Setting> DT2Model(DataTable dt)
        {
            if (dt == null) return null;

            List<Obremex.Framework.Model.Setting> list = new List<Obremex.Framework.Model.Setting>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.Framework.Model.Setting> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }
        

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.Setting model)
        {
            var sqlParms = new List<SqlParameter>();
            
            sqlParms.Add(new SqlParameter("@ID", model.ID));
            sqlParms.Add(new SqlParameter("@OrgID", model.OrgID));
            sqlParms.Add(new SqlParameter("@Key", model.Key));
            sqlParms.Add(new SqlParameter("@Value", model.Value));
            sqlParms.Add(new SqlParameter("@Name", model.Name));
            sqlParms.Add(new SqlParameter("@ProductID", model.ProductID));
            sqlParms.Add(new SqlParameter("@CategoryBizCode", model.CategoryBizCode));
            sqlParms.Add(new SqlParameter("@Description", model.Description));
            sqlParms.Add(new SqlParameter("@Remark", model.Remark));
            
            return sqlParms.ToArray();
        }

        /// <summary>
        /// The new row takes dt's columns but is not added to dt. Key is just a column name here
        /// and needs no brackets, unlike in the SQL text.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.Setting model)
        {
            DataRow dr = dt.NewRow();

            dr["ID"] = model.ID;
            dr["OrgID"] = model.OrgID;
            dr["Key"] = model.Key;
            dr["Value"] = model.Value;
            dr["Name"] = model.Name;
            dr["ProductID"] = model.ProductID;
            dr["CategoryBizCode"] = model.CategoryBizCode;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            

            return dr;
        }

        /// <summary>
        /// Uses the table from GetDT, so its columns must cover all nine fields, or Model2DR
        /// throws. New rows follow any existing ones, and a null list throws.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.Setting> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.Setting model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Framework.Model.Setting entity)
        {
            // Key is bracketed because KEY is a reserved word in T-SQL. ID is not inserted.
            string command = String.Format(@"
Insert Into {0}(OrgID,[Key],Value,Name,ProductID,CategoryBizCode,Description,Remark) 
Values(@OrgID,@Key,@Value,@Name,@ProductID,@CategoryBizCode,@Description,@Remark)", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Update(Obremex.Framework.Model.Setting entity)
        {
            // Every column except ID is overwritten with the model's values, so fields left unset
            // on the model replace stored data.
            string command = String.Format(@"
Update {0} Set 
OrgID=@OrgID,[Key]=@Key,Value=@Value,Name=@Name,ProductID=@ProductID,CategoryBizCode=@CategoryBizCode,Description=@Description,Remark=@Remark
Where ID=@Id", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Delete(int id)
        {
            string command = String.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] cmdParms = new SqlParameter[] { new SqlParameter("@ID", id) };
            return Execute(command, cmdParms);
        }

        /// <summary>
        /// Passes ID and the given id to the inherited appendIntWhere4Equal.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
