/*
 * Maps rows of the GatherUserFav table to UserFavModel objects and back, using the helpers
 * inherited from DALObject. Rows from GetDR or GetDT pass through the static DR2Model, one model
 * per row. Models go out through Model2SqlParam into the Insert and Update text, which takes its
 * table name from _from. DT2Model turns a null table into an empty list, so GetModels never
 * returns null.
 */
using System.Collections.Generic;
using System.Linq;
using Obremex.CommonLib.Architecture;
using System.Data;
using System.Data.SqlClient;
using Obremex.Gather.Model;
using Obremex.CommonLib.Util;
using Obremex.Gather.DAL;
using UserFavModel = Obremex.Gather.Model.UserFav;

namespace Obremex.Gather.DAL.Dummy
{
    public class UserFav:DALObject
    {
        public UserFav()
        {
            // The table name is pasted into the SQL by string.Format, since a table name cannot be
            // a SQL parameter.
            _from = "GatherUserFav";
        }

        #region DataRow 转换为一个强类型对象
        /// <summary>
        /// DataRow 转换为一个强类型对象
        /// </summary>
        public static UserFavModel DR2Model(DataRow dr)
        {
            // A null row gives a null model instead of throwing.
            if (dr == null)
                return null;

            UserFavModel model = new UserFavModel();
            // Reads six columns, ID as int and the other five as string. A new column must also be
            // added to Model2SqlParam, Model2DR, Insert and Update.
            model.ID = model.getData<int>(dr, "ID");
            model.LoginName = model.getData<string>(dr, "LoginName");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.Data1 = model.getData<string>(dr, "Data1");
            model.Data2 = model.getData<string>(dr, "Data2");
            model.Data3 = model.getData<string>(dr, "Data3");
            return model;
        }
        #endregion

        #region Get 当前自动数据集，返回一个强类型对象
        /// <summary>
        /// Get 当前自动数据集，返回一个强类型对象
        /// </summary>
        public UserFavModel GetModel()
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
        public List<UserFavModel> DT2Model(DataTable dt)
        {
            List<UserFavModel> listModel = new List<UserFavModel>();
            // A null table gives an empty list, so callers can iterate the result without a null
            // check.
            if (dt == null) return listModel;

            // Models follow table order: 2 rows give 2 models, with row 0 first.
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
        public List<UserFavModel> GetModels()
        {
            return DT2Model(GetDT());
        }
        #endregion

        #region Model2SqlParam 实例类型转换为 SqlParamster
        /// <summary>
        /// 实例类型转换为 SqlParamster
        /// </summary>
        protected SqlParameter[] Model2SqlParam(UserFavModel model)
        {
            // Insert and Update both take all six parameters. Binding is by name, so the order
            // need not match the statements, and each SQL type follows the value's .NET type.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(new SqlParameter("@ID", model.ID));
            sqlParamList.Add(new SqlParameter("@LoginName", model.LoginName));
            sqlParamList.Add(new SqlParameter("@BizCode", model.BizCode));
            sqlParamList.Add(new SqlParameter("@Data1", model.Data1));
            sqlParamList.Add(new SqlParameter("@Data2", model.Data2));
            sqlParamList.Add(new SqlParameter("@Data3", model.Data3));
            return sqlParamList.ToArray();
        }
        #endregion

        #region Model2DR 模型转换DataRow
        /// <summary>
        /// 模型转换DataRow
        /// </summary>
        protected DataRow Model2DR(DataTable dt,UserFavModel model)
        {
            // NewRow shapes the row from dt's columns without attaching it; Model2DT adds it
            // afterwards. A missing column name makes the assignment throw.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["LoginName"] = model.LoginName;
            dr["BizCode"] = model.BizCode;
            dr["Data1"] = model.Data1;
            dr["Data2"] = model.Data2;
            dr["Data3"] = model.Data3;
            return dr;
        }
        #endregion

        #region Model2DT 将一个泛型List转换为一个DataTable
        /// <summary>
        /// 将一个泛型List转换为一个DataTable
        /// </summary>
        public DataTable Model2DT(List<UserFavModel> listModel)
        {
            // Rows go after any rows the table from GetDT already holds. A null list throws at the
            // foreach, and an empty list returns that table unchanged.
            DataTable dt = GetDT();
            foreach(UserFavModel model in listModel)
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
        public bool Insert(UserFavModel entity)
        {
            // ID is not in the column list, so entity.ID is ignored even though @ID is supplied.
            var sql = string.Format(@"
Insert Into {0}(LoginName,BizCode,Data1,Data2,Data3) 
Values(@LoginName,@BizCode,@Data1,@Data2,@Data3)",_from);
            SqlParameter[] paraList = Model2SqlParam(entity);
            return Execute(sql, paraList);
        }
        #endregion

        #region Update 根据Id更新数据
        /// <summary>
        /// 根据Id更新数据
        /// </summary>
        public bool Update(UserFavModel entity)
        {
            // ID only selects the row and is never changed. An entity with ID 9 rewrites
            // LoginName, BizCode and Data1 to Data3 of row 9.
            var sql = string.Format(@"
Update {0} Set 
LoginName=@LoginName,BizCode=@BizCode,Data1=@Data1,Data2=@Data2,Data3=@Data3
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
            // T-SQL accepts Delete without From, and the id is sent as a parameter.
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
            // Passes the column name and id to the inherited appendIntWhere4Equal, so "ID" must
            // match the table's column.
            appendIntWhere4Equal("ID", id);
        }
        #endregion

    }
}
