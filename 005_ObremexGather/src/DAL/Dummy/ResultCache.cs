/*
 * Maps rows of the GatherResultCache table to ResultCacheModel objects and back, using the query
 * and execute helpers inherited from DALObject. Reads take a row or table from GetDR or GetDT and
 * pass it through the static DR2Model, one model per row. Writes turn a model into named
 * parameters in Model2SqlParam for the Insert and Update statements. Every statement formats in
 * the table name kept in _from, so the constructor must set it before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obremex.CommonLib.Architecture;
using System.Data;
using System.Data.SqlClient;
using Obremex.Gather.Model;
using Obremex.CommonLib.Util;
using Obremex.Gather.DAL;
using ResultCacheModel = Obremex.Gather.Model.ResultCache;

namespace Obremex.Gather.DAL.Dummy
{
    public class ResultCache:DALObject
    {
        public ResultCache()
        {
            // The table name is pasted into the SQL text by string.Format because a table name
            // cannot be sent as a SQL parameter, so this must stay a fixed identifier.
            _from = "GatherResultCache";
        }

        #region DataRow 转换为一个强类型对象
        /// <summary>
        /// DataRow 转换为一个强类型对象
        /// </summary>
        public static ResultCacheModel DR2Model(DataRow dr)
        {
            // A null row gives a null model instead of throwing.
            if (dr == null)
                return null;

            ResultCacheModel model = new ResultCacheModel();
            // Each name read here must match a column of the row. ID, RequestId and RecordCount
            // come back as int.
            model.ID = model.getData<int>(dr, "ID");
            model.RequestId = model.getData<int>(dr, "RequestId");
            model.RequestUrl = model.getData<string>(dr, "RequestUrl");
            model.RecordCount = model.getData<int>(dr, "RecordCount");
            model.DownloadUrl = model.getData<string>(dr, "DownloadUrl");
            // FinishedTime is a non-nullable DateTime: a NULL column gives DateTime.MinValue, which
            // DALObject writes back as NULL.
            model.FinishedTime = model.getData<DateTime>(dr, "FinishedTime");
            return model;
        }
        #endregion

        #region Get 当前自动数据集，返回一个强类型对象
        /// <summary>
        /// Get 当前自动数据集，返回一个强类型对象
        /// </summary>
        public ResultCacheModel GetModel()
        {
            DataRow dr = GetDR();
            // Gives null when GetDR yields no row, and otherwise one model built from that row.
            if (dr == null) return null;
            return DR2Model( dr);
        }
        #endregion

        #region DataTable 转换为一个强类型对象集合
        /// <summary>
        /// DataTable 转换为一个强类型对象集合
        /// </summary>
        public List<ResultCacheModel> DT2Model(DataTable dt)
        {
            // A null table gives null, not an empty list, so GetModels can also return null and
            // callers must check before they iterate.
            if (dt == null)
                return null;

            List<ResultCacheModel> listModel = new List<ResultCacheModel>();
            // Models follow table order: a 3-row table gives a 3-item list, and item 0 comes from
            // row 0.
            foreach(DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }
        #endregion

        #region Get 当前自动数据集，返回一个强类型对象集合
        /// <summary>
        /// Get 当前自动数据集，返回一个强类型对象集合！
        /// </summary>
        public List<ResultCacheModel> GetModels()
        {
            return DT2Model(GetDT());
        }
        #endregion

        #region Model2SqlParam 实例类型转换为 SqlParamster
        /// <summary>
        /// 实例类型转换为 SqlParamster
        /// </summary>
        protected SqlParameter[] Model2SqlParam(ResultCacheModel model)
        {
            // Insert and Update share these six parameters. SqlClient binds them by name, so their
            // order here need not match either statement. Each SQL type is inferred from the
            // value's .NET type.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(new SqlParameter("@ID", model.ID));
            sqlParamList.Add(new SqlParameter("@RequestId", model.RequestId));
            sqlParamList.Add(new SqlParameter("@RequestUrl", model.RequestUrl));
            sqlParamList.Add(new SqlParameter("@RecordCount", model.RecordCount));
            // A null string still reaches the database as NULL: DALObject turns a null value into
            // DBNull.Value before the command runs.
            sqlParamList.Add(new SqlParameter("@DownloadUrl", model.DownloadUrl));
            sqlParamList.Add(new SqlParameter("@FinishedTime", model.FinishedTime));
            return sqlParamList.ToArray();
        }
        #endregion

        #region Model2DR 模型转换DataRow
        /// <summary>
        /// 模型转换DataRow
        /// </summary>
        protected DataRow Model2DR(DataTable dt,ResultCacheModel model)
        {
            // NewRow gives a row with dt's columns but does not add it; the caller adds it, as
            // Model2DT does. A column name below that dt lacks makes the assignment throw.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["RequestId"] = model.RequestId;
            dr["RequestUrl"] = model.RequestUrl;
            dr["RecordCount"] = model.RecordCount;
            dr["DownloadUrl"] = model.DownloadUrl;
            dr["FinishedTime"] = model.FinishedTime;
            return dr;
        }
        #endregion

        #region Model2DT 将一个泛型List转换为一个DataTable
        /// <summary>
        /// 将一个泛型List转换为一个DataTable
        /// </summary>
        public DataTable Model2DT(List<ResultCacheModel> listModel)
        {
            // Rows go after any rows this table already holds: 2 existing rows plus a 3-item list
            // give 5. A null listModel throws at the foreach, and an empty list returns the table
            // unchanged.
            DataTable dt = GetDT();
            foreach(ResultCacheModel model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion

        #region Insert 插入一项
        /// <summary>
        /// 插入一项
        /// </summary>
        public bool Insert(ResultCacheModel entity)
        {
            // ID is not in the column list, so entity.ID is ignored here even though @ID is still
            // supplied.
            var sql = string.Format(@"
Insert Into {0}(RequestId,RequestUrl,RecordCount,DownloadUrl,FinishedTime) 
Values(@RequestId,@RequestUrl,@RecordCount,@DownloadUrl,@FinishedTime)",_from);
            SqlParameter[] paraList = Model2SqlParam(entity);
            return Execute(sql, paraList);
        }
        #endregion

        #region Update 根据Id更新数据
        /// <summary>
        /// 根据Id更新数据
        /// </summary>
        public bool Update(ResultCacheModel entity)
        {
            // ID appears only in the WHERE clause, so it selects the row and is never changed. An
            // entity with ID 7 rewrites the other five columns of row 7, and if no row has that ID
            // nothing changes.
            var sql = string.Format(@"
Update {0} Set 
RequestId=@RequestId,RequestUrl=@RequestUrl,RecordCount=@RecordCount,DownloadUrl=@DownloadUrl,FinishedTime=@FinishedTime
Where ID=@Id",_from);
            SqlParameter[] paraList = Model2SqlParam(entity);
            return Execute(sql, paraList);
        }
        #endregion

        #region Delete 根据ID删除
        /// <summary>
        /// 根据ID删除
        /// </summary>
        public bool Delete(int id)
        {
            // T-SQL accepts Delete without From. The id travels as a parameter, not as SQL text.
            var sql = string.Format(@"Delete {0} Where ID=@ID",_from);
                SqlParameter[] paraList = new SqlParameter[] {
                    new SqlParameter("@ID",id)
                };
            return Execute(sql,paraList);
        }
        #endregion

        #region filter4ID 根据ID过滤
        /// <summary>
        /// 根据ID过滤
        /// </summary>
        public void filter4ID(int id)
        {
            // Passes the column name and value to the inherited appendIntWhere4Equal, so "ID" must
            // match the table's column.
            appendIntWhere4Equal("ID", id);
        }
        #endregion

    }
}
