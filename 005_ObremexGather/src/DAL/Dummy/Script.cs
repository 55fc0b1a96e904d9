/*
 * Maps rows of the GatherScript table to ScriptModel objects and back, using the helpers inherited
 * from DALObject. Rows from GetDR or GetDT become models through the static DR2Model. Models
 * become named parameters in Model2SqlParam for the Insert and Update text, which takes its table
 * name from _from. The Order column is a reserved word in T-SQL, so only the SQL strings bracket
 * it.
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
using ScriptModel = Obremex.Gather.Model.Script;

namespace Obremex.Gather.DAL.Dummy
{
    public class Script:DALObject
    {
        public Script()
        {
            // The table name is pasted into the SQL text because it cannot be passed as a
            // parameter, so it must stay a fixed identifier.
            _from = "GatherScript";
        }

        #region DataRow 转换为一个强类型对象
        /// <summary>
        /// DataRow 转换为一个强类型对象
        /// </summary>
        public static ScriptModel DR2Model(DataRow dr)
        {
            // A null row gives a null model instead of throwing.
            if (dr == null)
                return null;

            ScriptModel model = new ScriptModel();
            // Reads nine columns, with ID, RuleId, VIPLevel and Order as int and the rest as
            // string. A new column must also be added to Model2SqlParam, Model2DR, Insert and
            // Update.
            model.ID = model.getData<int>(dr, "ID");
            model.RuleId = model.getData<int>(dr, "RuleId");
            model.Caption = model.getData<string>(dr, "Caption");
            model.ScriptLanguage = model.getData<string>(dr, "ScriptLanguage");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.Action = model.getData<string>(dr, "Action");
            model.VIPLevel = model.getData<int>(dr, "VIPLevel");
            model.SourceCode = model.getData<string>(dr, "SourceCode");
            // DataRow lookups take the plain column name; brackets are needed only inside SQL
            // text.
            model.Order = model.getData<int>(dr, "Order");
            return model;
        }
        #endregion

        #region Get 当前自动数据集，返回一个强类型对象
        /// <summary>
        /// Get 当前自动数据集，返回一个强类型对象
        /// </summary>
        public ScriptModel GetModel()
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
        public List<ScriptModel> DT2Model(DataTable dt)
        {
            // A null table gives null rather than an empty list, so GetModels can also return
            // null.
            if (dt == null)
                return null;

            List<ScriptModel> listModel = new List<ScriptModel>();
            // Models follow table order: a 3-row table gives 3 models, with row 0 first.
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
        public List<ScriptModel> GetModels()
        {
            return DT2Model(GetDT());
        }
        #endregion

        #region Model2SqlParam 实例类型转换为 SqlParamster
        /// <summary>
        /// 实例类型转换为 SqlParamster
        /// </summary>
        protected SqlParameter[] Model2SqlParam(ScriptModel model)
        {
            // Insert and Update both get all nine parameters. Binding is by name, so this order
            // need not match either statement, and each SQL type follows the value's .NET type.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(new SqlParameter("@ID", model.ID));
            sqlParamList.Add(new SqlParameter("@RuleId", model.RuleId));
            sqlParamList.Add(new SqlParameter("@Caption", model.Caption));
            sqlParamList.Add(new SqlParameter("@ScriptLanguage", model.ScriptLanguage));
            sqlParamList.Add(new SqlParameter("@BizCode", model.BizCode));
            sqlParamList.Add(new SqlParameter("@Action", model.Action));
            sqlParamList.Add(new SqlParameter("@VIPLevel", model.VIPLevel));
            sqlParamList.Add(new SqlParameter("@SourceCode", model.SourceCode));
            sqlParamList.Add(new SqlParameter("@Order", model.Order));
            return sqlParamList.ToArray();
        }
        #endregion

        #region Model2DR 模型转换DataRow
        /// <summary>
        /// 模型转换DataRow
        /// </summary>
        protected DataRow Model2DR(DataTable dt,ScriptModel model)
        {
            // NewRow does not attach the row; Model2DT adds it afterwards. A name below that dt
            // lacks makes the assignment throw.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["RuleId"] = model.RuleId;
            dr["Caption"] = model.Caption;
            dr["ScriptLanguage"] = model.ScriptLanguage;
            dr["BizCode"] = model.BizCode;
            dr["Action"] = model.Action;
            dr["VIPLevel"] = model.VIPLevel;
            dr["SourceCode"] = model.SourceCode;
            dr["Order"] = model.Order;
            return dr;
        }
        #endregion

        #region Model2DT 将一个泛型List转换为一个DataTable
        /// <summary>
        /// 将一个泛型List转换为一个DataTable
        /// </summary>
        public DataTable Model2DT(List<ScriptModel> listModel)
        {
            // New rows go after any rows GetDT's table already holds. A null list throws at the
            // foreach, and an empty list returns that table unchanged.
            DataTable dt = GetDT();
            foreach(ScriptModel model in listModel)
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
        public bool Insert(ScriptModel entity)
        {
            // [Order] is bracketed because ORDER is a reserved T-SQL keyword, while the parameter
            // name @Order needs no brackets. ID is left out, so entity.ID has no effect here.
            var sql = string.Format(@"
Insert Into {0}(RuleId,Caption,ScriptLanguage,BizCode,Action,VIPLevel,SourceCode,[Order]) 
Values(@RuleId,@Caption,@ScriptLanguage,@BizCode,@Action,@VIPLevel,@SourceCode,@Order)",_from);
            SqlParameter[] paraList = Model2SqlParam(entity);
            return Execute(sql, paraList);
        }
        #endregion

        #region Update 根据Id更新数据
        /// <summary>
        /// 根据Id更新数据
        /// </summary>
        public bool Update(ScriptModel entity)
        {
            // ID serves only as the WHERE key and is never rewritten. An entity with ID 5
            // overwrites the other eight columns of row 5, and if no row has that ID nothing
            // changes.
            var sql = string.Format(@"
Update {0} Set 
RuleId=@RuleId,Caption=@Caption,ScriptLanguage=@ScriptLanguage,BizCode=@BizCode,Action=@Action,VIPLevel=@VIPLevel,SourceCode=@SourceCode,[Order]=@Order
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
