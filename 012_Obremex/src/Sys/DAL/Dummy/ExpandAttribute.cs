/*
 * Maps rows of the SysExpandAttribute table to Model.ExpandAttribute objects and back. For reads,
 * the inherited GetDR and GetDT are converted by DR2Model and DT2Model. For writes, Model2SqlParam
 * supplies the named parameters that Insert and Update pass to the inherited Execute, in
 * statements that format _from in as the table name. Model2DR and Model2DT fill rows of the table
 * GetDT returns without writing anything back. filter4ID passes an ID condition to an inherited
 * helper.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;


namespace Obremex.Sys.DAL.Dummy
{
    public class ExpandAttribute : DALObject
	{

        public ExpandAttribute()
        {
            // Insert, Update and Delete all take their table name from this value.
            _from = "SysExpandAttribute";
        }

        /// <summary>
        /// 转换dr到Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Model.ExpandAttribute DR2Model(DataRow dr)
        {
            // A null row yields null instead of an exception.
            if (dr == null) { return null; }

            Model.ExpandAttribute model = new Model.ExpandAttribute();
            model.ID = model.getData<int>(dr, "ID");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.AttributeName = model.getData<string>(dr, "AttributeName");
            model.ShowName = model.getData<string>(dr, "ShowName");
            model.Description = model.getData<string>(dr, "Description");
            // Key is read unbracketed because DataRow indexing is plain name lookup. In the SQL
            // below it needs [Key], since KEY is reserved in SQL Server.
            model.Key = model.getData<string>(dr, "Key");
            
            return model;
        }

        public Model.ExpandAttribute GetModel()
        {
            // When the lookup finds no row, the caller gets null.
            DataRow dr = GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        public List<Model.ExpandAttribute> DT2Model(DataTable dt)
        {
            // A null table gives null and an empty table gives an empty list. One model is added
            // per row, in row order.
            if (dt == null) { return null; }

            List<Model.ExpandAttribute> list = new List<Model.ExpandAttribute>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }

        public List<Model.ExpandAttribute> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 转换Model到SqlParam
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(Model.ExpandAttribute model)
        {
            // Insert and Update share this set. @ID matters only to Update's Where clause.
            List<SqlParameter> sps = new List<SqlParameter>
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@BizCode",model.BizCode),
                new SqlParameter("@AttributeName",model.AttributeName),
                new SqlParameter("@ShowName",model.ShowName),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Key",model.Key)
            };

            return sps.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Model.ExpandAttribute model)
        {
            // The new row carries the table's schema but stays detached until Model2DT adds it. A
            // column name missing from the table throws ArgumentException.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["BizCode"] = model.BizCode;
            dr["AttributeName"] = model.AttributeName;
            dr["ShowName"] = model.ShowName;
            dr["Description"] = model.Description;
            dr["Key"] = model.Key;
            return dr;
        }

        public DataTable Model2DT(List<Model.ExpandAttribute> listModel)
        {
            // Rows are appended after whatever GetDT returned, so 2 fetched rows and 4 models give
            // 6. A null list throws at the foreach.
            DataTable dt = GetDT();
            foreach (Model.ExpandAttribute model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 在数据库新增一条数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Insert(Model.ExpandAttribute entity)
        {
            // ID is not inserted, so entity.ID is ignored here.
            string cmd = string.Format(@"
Insert Into {0}(BizCode,AttributeName,ShowName,Description,[Key]) 
Values(@BizCode,@AttributeName,@ShowName,@Description,@Key)", _from);
            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="entity"></param>
        public bool Update(Model.ExpandAttribute entity)
        {
            // All five data columns are overwritten, so unset model fields overwrite stored
            // values. The row is chosen by entity.ID.
            string cmd = string.Format(@"
Update {0} Set 
BizCode=@BizCode,AttributeName=@AttributeName,ShowName=@ShowName,Description=@Description,[Key]=@Key
Where ID=@Id", _from
            );

            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        public bool Delete(int id)
        {
            // Binds only the key; no model is needed.
            string cmd = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] sps ={ new SqlParameter("@ID", id) };

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 根据Id过滤
        /// </summary>
        /// <param name="id"></param>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
