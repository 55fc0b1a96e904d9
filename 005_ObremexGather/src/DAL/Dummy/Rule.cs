/*
 * Maps rows of the GatherRule table to RuleModel objects and back, using the query and execute
 * helpers inherited from DALObject. Reads take a row or table from GetDR or GetDT and pass it
 * through the static DR2Model. Writes turn a model into named parameters for Insert or Update,
 * whose SQL takes its table name from _from. Model2DR and Model2DT build new rows inside a table
 * that GetDT returns. DT2Model turns a null table into an empty list, so GetModels never returns
 * null.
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
using RuleModel = Obremex.Gather.Model.Rule;

namespace Obremex.Gather.DAL.Dummy
{
    public class Rule:DALObject
    {
        public Rule()
        {
            // The table name is pasted into every SQL string by string.Format because a table name
            // cannot be a SQL parameter. It must be set before Insert, Update or Delete builds its
            // text.
            _from = "GatherRule";
        }

        #region DataRow 转换为一个强类型对象
        /// <summary>
        /// DataRow 转换为一个强类型对象
        /// </summary>
        public static RuleModel DR2Model(DataRow dr)
        {
            // A null row gives a null model, so GetModel's own null check and this one agree.
            if (dr == null)
                return null;

            RuleModel model = new RuleModel();
            // Reads 26 columns: nine as int, two as DateTime and the other 15 as string. The same
            // set appears again in Model2SqlParam, Model2DR, Insert and Update, so a new column
            // must be added in all five places to survive a round trip.
            model.ID = model.getData<int>(dr, "ID");
            model.Caption = model.getData<string>(dr, "Caption");
            model.Summary = model.getData<string>(dr, "Summary");
            model.MainPhotoUrl = model.getData<string>(dr, "MainPhotoUrl");
            model.Description = model.getData<string>(dr, "Description");
            // Price is read as int and goes back out as an int parameter and row value, so it
            // holds whole numbers only.
            model.Price = model.getData<int>(dr, "Price");
            model.Number = model.getData<string>(dr, "Number");
            model.DefaultCharSet = model.getData<string>(dr, "DefaultCharSet");
            model.Keyword = model.getData<string>(dr, "Keyword");
            model.CategoryId = model.getData<int>(dr, "CategoryId");
            model.Type = model.getData<string>(dr, "Type");
            model.SettingPattern = model.getData<string>(dr, "SettingPattern");
            model.MinAppVersion = model.getData<string>(dr, "MinAppVersion");
            // IsNeedCookie, IsNeedLogin, IsPrivate and IsInShop are ints here, not bools, and are
            // written back as ints.
            model.IsNeedCookie = model.getData<int>(dr, "IsNeedCookie");
            model.IsNeedLogin = model.getData<int>(dr, "IsNeedLogin");
            model.CookieFlag = model.getData<string>(dr, "CookieFlag");
            model.TestUrl = model.getData<string>(dr, "TestUrl");
            model.Usage = model.getData<string>(dr, "Usage");
            model.Status = model.getData<string>(dr, "Status");
            model.ShowOrder = model.getData<int>(dr, "ShowOrder");
            model.AuthorId = model.getData<int>(dr, "AuthorId");
            model.IsPrivate = model.getData<int>(dr, "IsPrivate");
            model.IsInShop = model.getData<int>(dr, "IsInShop");
            // Both time fields are non-nullable DateTime: a NULL column gives DateTime.MinValue,
            // which DALObject writes back as NULL.
            model.LastUpdateTime = model.getData<DateTime>(dr, "LastUpdateTime");
            model.LastVerifyTime = model.getData<DateTime>(dr, "LastVerifyTime");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }
        #endregion

        #region Get 当前自动数据集，返回一个强类型对象
        /// <summary>
        /// Get 当前自动数据集，返回一个强类型对象
        /// </summary>
        public RuleModel GetModel()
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
        public List<RuleModel> DT2Model(DataTable dt)
        {
            List<RuleModel> listModel = new List<RuleModel>();
            // Unlike some mappers, a null table gives an empty list here, so callers can iterate
            // the result without a null check.
            if (dt == null) return listModel;

            // Models follow table order, one per row: a 4-row table gives a 4-item list in the
            // same order.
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
        public List<RuleModel> GetModels()
        {
            return DT2Model(GetDT());
        }
        #endregion

        #region Model2SqlParam 实例类型转换为 SqlParamster
        /// <summary>
        /// 实例类型转换为 SqlParamster
        /// </summary>
        protected SqlParameter[] Model2SqlParam(RuleModel model)
        {
            // Builds 26 parameters, one per property, and Insert and Update both take the whole
            // array. SqlClient binds by name, so the order here need not follow either statement's
            // column order. Each parameter's SQL type is inferred from the value: int, string or
            // DateTime.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(new SqlParameter("@ID", model.ID));
            sqlParamList.Add(new SqlParameter("@Caption", model.Caption));
            sqlParamList.Add(new SqlParameter("@Summary", model.Summary));
            sqlParamList.Add(new SqlParameter("@MainPhotoUrl", model.MainPhotoUrl));
            sqlParamList.Add(new SqlParameter("@Description", model.Description));
            sqlParamList.Add(new SqlParameter("@Price", model.Price));
            sqlParamList.Add(new SqlParameter("@Number", model.Number));
            sqlParamList.Add(new SqlParameter("@DefaultCharSet", model.DefaultCharSet));
            sqlParamList.Add(new SqlParameter("@Keyword", model.Keyword));
            sqlParamList.Add(new SqlParameter("@CategoryId", model.CategoryId));
            sqlParamList.Add(new SqlParameter("@Type", model.Type));
            sqlParamList.Add(new SqlParameter("@SettingPattern", model.SettingPattern));
            sqlParamList.Add(new SqlParameter("@MinAppVersion", model.MinAppVersion));
            sqlParamList.Add(new SqlParameter("@IsNeedCookie", model.IsNeedCookie));
            sqlParamList.Add(new SqlParameter("@IsNeedLogin", model.IsNeedLogin));
            sqlParamList.Add(new SqlParameter("@CookieFlag", model.CookieFlag));
            sqlParamList.Add(new SqlParameter("@TestUrl", model.TestUrl));
            sqlParamList.Add(new SqlParameter("@Usage", model.Usage));
            sqlParamList.Add(new SqlParameter("@Status", model.Status));
            sqlParamList.Add(new SqlParameter("@ShowOrder", model.ShowOrder));
            sqlParamList.Add(new SqlParameter("@AuthorId", model.AuthorId));
            sqlParamList.Add(new SqlParameter("@IsPrivate", model.IsPrivate));
            sqlParamList.Add(new SqlParameter("@IsInShop", model.IsInShop));
            sqlParamList.Add(new SqlParameter("@LastUpdateTime", model.LastUpdateTime));
            sqlParamList.Add(new SqlParameter("@LastVerifyTime", model.LastVerifyTime));
            sqlParamList.Add(new SqlParameter("@Remark", model.Remark));
            return sqlParamList.ToArray();
        }
        #endregion

        #region Model2DR 模型转换DataRow
        /// <summary>
        /// 模型转换DataRow
        /// </summary>
        protected DataRow Model2DR(DataTable dt,RuleModel model)
        {
            // NewRow gives a row shaped by dt's columns but does not attach it; Model2DT adds it
            // afterwards. Any name below that dt lacks makes the assignment throw.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Caption"] = model.Caption;
            dr["Summary"] = model.Summary;
            dr["MainPhotoUrl"] = model.MainPhotoUrl;
            dr["Description"] = model.Description;
            dr["Price"] = model.Price;
            dr["Number"] = model.Number;
            dr["DefaultCharSet"] = model.DefaultCharSet;
            dr["Keyword"] = model.Keyword;
            dr["CategoryId"] = model.CategoryId;
            dr["Type"] = model.Type;
            dr["SettingPattern"] = model.SettingPattern;
            dr["MinAppVersion"] = model.MinAppVersion;
            dr["IsNeedCookie"] = model.IsNeedCookie;
            dr["IsNeedLogin"] = model.IsNeedLogin;
            dr["CookieFlag"] = model.CookieFlag;
            dr["TestUrl"] = model.TestUrl;
            dr["Usage"] = model.Usage;
            dr["Status"] = model.Status;
            dr["ShowOrder"] = model.ShowOrder;
            dr["AuthorId"] = model.AuthorId;
            dr["IsPrivate"] = model.IsPrivate;
            dr["IsInShop"] = model.IsInShop;
            dr["LastUpdateTime"] = model.LastUpdateTime;
            dr["LastVerifyTime"] = model.LastVerifyTime;
            dr["Remark"] = model.Remark;
            return dr;
        }
        #endregion

        #region Model2DT 将一个泛型List转换为一个DataTable
        /// <summary>
        /// 将一个泛型List转换为一个DataTable
        /// </summary>
        public DataTable Model2DT(List<RuleModel> listModel)
        {
            // New rows go after any rows the table from GetDT already holds: 3 existing rows plus
            // 2 models give 5. A null list throws at the foreach, and an empty list returns the
            // table as it came.
            DataTable dt = GetDT();
            foreach(RuleModel model in listModel)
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
        public bool Insert(RuleModel entity)
        {
            // Lists 25 columns, every one but ID, so entity.ID is ignored here even though
            // Model2SqlParam supplies @ID. The column list and values list must stay in the same
            // order, since each position pairs one column with one parameter.
            var sql = string.Format(@"
Insert Into {0}(Caption,Summary,MainPhotoUrl,Description,Price,Number,DefaultCharSet,Keyword,CategoryId,Type,SettingPattern,MinAppVersion,IsNeedCookie,IsNeedLogin,CookieFlag,TestUrl,Usage,Status,ShowOrder,AuthorId,IsPrivate,IsInShop,LastUpdateTime,LastVerifyTime,Remark) 
Values(@Caption,@Summary,@MainPhotoUrl,@Description,@Price,@Number,@DefaultCharSet,@Keyword,@CategoryId,@Type,@SettingPattern,@MinAppVersion,@IsNeedCookie,@IsNeedLogin,@CookieFlag,@TestUrl,@Usage,@Status,@ShowOrder,@AuthorId,@IsPrivate,@IsInShop,@LastUpdateTime,@LastVerifyTime,@Remark)",_from);
            SqlParameter[] paraList = Model2SqlParam(entity);
            return Execute(sql, paraList);
        }
        #endregion

        #region Update 根据Id更新数据
        /// <summary>
        /// 根据Id更新数据
        /// </summary>
        public bool Update(RuleModel entity)
        {
            // Sets the same 25 columns and matches the row on ID, which is never changed itself.
            // An entity with ID 12 rewrites every other column of row 12, including any string
            // left null on the model.
            var sql = string.Format(@"
Update {0} Set 
Caption=@Caption,Summary=@Summary,MainPhotoUrl=@MainPhotoUrl,Description=@Description,Price=@Price,Number=@Number,DefaultCharSet=@DefaultCharSet,Keyword=@Keyword,CategoryId=@CategoryId,Type=@Type,SettingPattern=@SettingPattern,MinAppVersion=@MinAppVersion,IsNeedCookie=@IsNeedCookie,IsNeedLogin=@IsNeedLogin,CookieFlag=@CookieFlag,TestUrl=@TestUrl,Usage=@Usage,Status=@Status,ShowOrder=@ShowOrder,AuthorId=@AuthorId,IsPrivate=@IsPrivate,IsInShop=@IsInShop,LastUpdateTime=@LastUpdateTime,LastVerifyTime=@LastVerifyTime,Remark=@Remark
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
            // T-SQL accepts Delete without From. The id is sent as a parameter, not pasted into
            // the text.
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
