/*
 * Maps attachment rows of the FrameworkAttach table between DataRow or DataTable and Model.Attach,
 * and runs parameterized insert, update and delete statements. Reads go through the inherited
 * GetDR and GetDT queries and are converted by DR2Model and DT2Model. Writes turn a model into a
 * SqlParameter array with Model2SqlParam and pass it to Execute. DR2Model, Model2SqlParam and
 * Model2DR all list the same six columns, so a new column must be added to each of them and to the
 * SQL text.
 */
using Obremex.CommonLib.Architecture;
using Obremex.Framework.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
    public class Attach : DALObject
    {
        public Attach()
        {
            // This table name is formatted into the Insert, Update and Delete statements below.
            _from = "FrameworkAttach";
        }

        /// <summary>
        /// 把DataRow转换为Model对象
        /// </summary>
        public static Model.Attach DR2Model(DataRow dr)
        {
            // A null row yields null rather than an empty model.
            if (dr == null)
            {
                return null;
            }

            Model.Attach model = new Model.Attach();
            model.ID = model.getData<int>(dr, "ID");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.BizId = model.getData<int>(dr, "BizId");
            model.Filepath = model.getData<string>(dr, "Filepath");
            model.FileSize = model.getData<long>(dr, "FileSize");
            model.Name = model.getData<string>(dr, "Name");

            return model;
        }

        /// <summary>
        /// 返回单个Model对象
        /// </summary>
        /// <returns></returns>
        public Model.Attach GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// 把DataTable转换为Model的List
        /// </summary>
        public List<Model.Attach> DT2Model(DataTable dt)
        {
            // A null table gives null, while a table with no rows gives an empty list.
            if (dt == null)
            {
                return null;
            }

            List<Model.Attach> l = new List<Model.Attach>();
            foreach (DataRow dr in dt.Rows)
            {
                l.Add(DR2Model(dr));
            }

            return l;
        }

        /// <summary>
        /// 返回List对象
        /// </summary>
        /// <returns></returns>
        public List<Model.Attach> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 把Model对象转换为一个数据库查询使用的SqlParameter参数的数组
        /// </summary>
        protected SqlParameter[] Model2SqlParam(Model.Attach model)
        {
            // @ID is here for the Where clause in Update; the Insert statement does not reference
            // it.
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", model.ID));
            paras.Add(new SqlParameter("@BizCode", model.BizCode));
            paras.Add(new SqlParameter("@BizId", model.BizId));
            paras.Add(new SqlParameter("@Filepath", model.Filepath));
            paras.Add(new SqlParameter("@FileSize", model.FileSize));
            paras.Add(new SqlParameter("@Name", model.Name));
            return paras.ToArray();
        }

        /// <summary>
        /// 把Model对象转换为DataRow
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected DataRow Model2DR(DataTable dt, Model.Attach model)
        {
            // The row gets the table's schema but is not added to it; Model2DT adds it.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["BizCode"] = model.BizCode;
            dr["BizId"] = model.BizId;
            dr["Filepath"] = model.Filepath;
            dr["FileSize"] = model.FileSize;
            dr["Name"] = model.Name;

            return dr;
        }

        /// <summary>
        /// 把Model List转换为DataTable
        /// </summary>
        public DataTable Model2DT(List<Model.Attach> listModel)
        {
            // New rows are appended to the table that GetDT returns for the current query, so that
            // table's existing rows stay in the result.
            DataTable dt = GetDT();
            foreach (Model.Attach model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }

            return dt;
        }

        public bool Insert(Model.Attach entity)
        {
            // ID is not in the column list, so the model's ID is not written on insert.
            string sql = string.Format(@"
Insert Into {0}(BizCode,BizId,Filepath,FileSize,Name) 
Values(@BizCode,@BizId,@Filepath,@FileSize,@Name)", _from);
            SqlParameter[] paras = Model2SqlParam(entity);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// Every column except ID is overwritten from the entity, so fields left unset on the model
        /// are written as they are.
        /// </summary>
        public bool Update(Model.Attach entity)
        {
            string sql = string.Format(@"
Update {0} Set 
BizCode=@BizCode,BizId=@BizId,Filepath=@Filepath,FileSize=@FileSize,Name=@Name
Where ID=@Id", _from);
            SqlParameter[] paras = Model2SqlParam(entity);
            return this.Execute(sql, paras);
        }

        public bool Delete(int id)
        {
            // Deletes by ID alone; filters set on this instance play no part in the statement.
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] paras = { new SqlParameter("@ID", id) };
            return this.Execute(sql, paras);
        }

        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
