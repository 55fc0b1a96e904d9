/*
 * Data access for Rule rows. Filter methods append conditions to the inherited query state, and
 * some of them turn category numbers into category ids through the Framework Category lookup under
 * the Gather.RuleType key. Two pairs of insert and update methods write different column sets: the
 * Dev pair writes the configuration columns together with summary, description and price, and the
 * Desc pair writes only the descriptive columns, including MainPhotoUrl. Each write formats the
 * inherited _from into its SQL and runs it through the inherited Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Obremex.Framework.Model;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL
{
    public class Rule : Dummy.Rule
    {
        public Rule()
        {
            base.setOrder("ShowOrder");
        }
        #region gather
        protected SqlParameter[] Model2SqlParam4Dev(Model.Rule model)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@ID", model.ID));
            paramlist.Add(new SqlParameter("@Number", model.Number));
            paramlist.Add(new SqlParameter("@Caption", model.Caption));
            paramlist.Add(new SqlParameter("@DefaultCharSet", model.DefaultCharSet));
            paramlist.Add(new SqlParameter("@ShowOrder", model.ShowOrder));
            paramlist.Add(new SqlParameter("@Keyword", model.Keyword));
            paramlist.Add(new SqlParameter("@CategoryId", model.CategoryId));
            paramlist.Add(new SqlParameter("@Type", model.Type));
            paramlist.Add(new SqlParameter("@SettingPattern", model.SettingPattern));
            paramlist.Add(new SqlParameter("@MinAppVersion", model.MinAppVersion));
            paramlist.Add(new SqlParameter("@IsNeedCookie", model.IsNeedCookie));
            paramlist.Add(new SqlParameter("@IsNeedLogin", model.IsNeedLogin));
            paramlist.Add(new SqlParameter("@CookieFlag", model.CookieFlag));
            paramlist.Add(new SqlParameter("@Usage", model.Usage));
            paramlist.Add(new SqlParameter("@TestUrl", model.TestUrl));
            paramlist.Add(new SqlParameter("@AuthorId", model.AuthorId));
            paramlist.Add(new SqlParameter("@IsPrivate", model.IsPrivate));
            paramlist.Add(new SqlParameter("@IsInShop", model.IsInShop));
            paramlist.Add(new SqlParameter("@LastUpdateTime", model.LastUpdateTime));
            paramlist.Add(new SqlParameter("@Remark", model.Remark));
            // A null or empty Summary or Description is replaced by an empty string on the
            // caller's model itself, so both columns get a string rather than a null.
            if(string.IsNullOrEmpty(model.Summary)) model.Summary = "";
            if(string.IsNullOrEmpty(model.Description)) model.Description = "";
            paramlist.Add(new SqlParameter("@Summary", model.Summary));
            paramlist.Add(new SqlParameter("@Description", model.Description));
            paramlist.Add(new SqlParameter("@Price", model.Price));
            return paramlist.ToArray();
        }
        #endregion
        #region desc
        protected SqlParameter[] Model2SqlParam4Desc(Model.Rule model)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@ID", model.ID));
            paramlist.Add(new SqlParameter("@Usage", model.Usage));
            paramlist.Add(new SqlParameter("@Keyword", model.Keyword));
            paramlist.Add(new SqlParameter("@TestUrl", model.TestUrl));
            paramlist.Add(new SqlParameter("@MainPhotoUrl", model.MainPhotoUrl));
            // As in Model2SqlParam4Dev, this also changes the model that was passed in.
            if (string.IsNullOrEmpty(model.Summary)) model.Summary = "";
            if (string.IsNullOrEmpty(model.Description)) model.Description = "";
            paramlist.Add(new SqlParameter("@Summary", model.Summary));
            paramlist.Add(new SqlParameter("@Description", model.Description));
            return paramlist.ToArray();
        }
        #endregion
        #region dev
        public bool Insert4Dev(Model.Rule rule)
        {
            string c_sql = @"
Insert Into {0}(Number,Caption,Summary,Description,Price,DefaultCharSet,ShowOrder,Keyword,CategoryId,Type,MinAppVersion,SettingPattern,IsNeedCookie,IsNeedLogin,CookieFlag,Usage,TestUrl,AuthorId,IsPrivate,IsInShop,LastUpdateTime,Remark) 
Values(@Number,@Caption,@Summary,@Description,@Price,@DefaultCharSet,@ShowOrder,@Keyword,@CategoryId,@Type,@MinAppVersion,@SettingPattern,@IsNeedCookie,@IsNeedLogin,@CookieFlag,@Usage,@TestUrl,@AuthorId,@IsPrivate,@IsInShop,@LastUpdateTime,@Remark)";
            // The table name comes from the inherited _from. The SQL text has no other braces, so
            // any literal brace added to it would have to be doubled for string.Format.
            string sql = string.Format(c_sql,this._from);
            SqlParameter[] param = Model2SqlParam4Dev(rule);
            return Execute(sql, param);
        }
        /// <summary>
        /// Rewrites every Dev column of the row matched by the model's ID; columns outside that
        /// set, such as MainPhotoUrl, keep their values.
        /// </summary>
        public bool Update4Dev(Model.Rule rule)
        {
            string c_sql = @"
Update {0} Set 
Caption=@Caption,Summary=@Summary,Description=@Description,Price=@Price,Number=@Number,DefaultCharSet=@DefaultCharSet,ShowOrder=@ShowOrder,Keyword=@Keyword,CategoryId=@CategoryId,Type=@Type,MinAppVersion=@MinAppVersion,SettingPattern=@SettingPattern,IsNeedCookie=@IsNeedCookie,IsNeedLogin=@IsNeedLogin,CookieFlag=@CookieFlag,Usage=@Usage,TestUrl=@TestUrl,AuthorId=@AuthorId,IsPrivate=@IsPrivate,IsInShop=@IsInShop,LastUpdateTime=@LastUpdateTime,Remark=@Remark
Where ID=@Id";
            string sql = string.Format(c_sql,this._from);
            SqlParameter[] param = Model2SqlParam4Dev(rule);
            return Execute(sql, param);
        }
        #endregion
        #region desc
        /// <summary>
        /// Creates a row with only the descriptive columns; no other columns are supplied.
        /// </summary>
        public bool Insert4Desc(Model.Rule rule)
        {
            string c_sql = @"
Insert Into {0}(Keyword,Summary,MainPhotoUrl,Description,Usage,TestUrl) Values(@Keyword,@Summary,@MainPhotoUrl,@Description,@Usage,@TestUrl)";
            string sql = string.Format(c_sql, this._from);
            SqlParameter[] param = Model2SqlParam4Desc(rule);
            return Execute(sql, param);
        }
        /// <summary>
        /// Updates only the descriptive columns, so Dev-only settings such as SettingPattern or
        /// Price are left untouched.
        /// </summary>
        public bool Update4Desc(Model.Rule rule)
        {
            string c_sql = @"
Update {0} Set Keyword=@Keyword,Summary=@Summary,MainPhotoUrl=@MainPhotoUrl,Description=@Description,Usage=@Usage,TestUrl=@TestUrl Where ID=@Id";
            string sql = string.Format(c_sql, this._from);
            SqlParameter[] param = Model2SqlParam4Desc(rule);
            return Execute(sql, param);
        }
        #endregion
        /// <summary>
        /// filter4Number
        /// </summary>
		/// <param name="number">编号</param>
		public void filter4Number(string number)
        {
            base.appendStringWhere4Equal("Number", number);
        }
        /// <summary>
        /// filter4CategoryId
        /// </summary>
		/// <param name="id">分类编号</param>
        public void filter4CategoryId(int id)
        {
            // A value of -1 means no category filter, and nothing is appended.
            if(id == -1) return;
            base.appendIntWhere4Equal("CategoryId", id);
        }
        /// <summary>
        /// filterInNumbers
        /// </summary>
		/// <param name="numbers">以逗号隔开的number集合</param>
		public void filterInNumbers(string numbers)
        {
            // The comma list is rebuilt as quoted Unicode literals before it goes into the IN
            // clause.
            base.appendWhere("", string.Format("Number in ({0})", quoteNumberList(numbers)));
        }
        /// <summary>
        /// Turns a comma list into T-SQL N'...' literals by trimming items, dropping blanks,
        /// removing one enclosing pair of quotes and doubling inner quotes. For example, " R01,
        /// 'R02',,R'3" becomes "N'R01',N'R02',N'R''3'".
        /// </summary>
        private static string quoteNumberList(string numbers)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(numbers)) return numbers;
            var items = numbers.Split(',')
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .Select(s =>
                {
                    // A lone quote of length 1 is not treated as an enclosing pair and is escaped
                    // like any other quote.
                    if (s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'")) s = s.Substring(1, s.Length - 2);
                    return "N'" + s.Replace("'", "''") + "'";
                });
            return string.Join(",", items);
        }
        /// <summary>
        /// filterInCategoryNumber
        /// </summary>
		/// <param name="numbers">分类编号列表</param>
		public void filterInCategoryNumber(List<string> numbers)
        {
            // Each number is looked up through the Framework Category under Gather.RuleType, and
            // unknown numbers are skipped. For example, x, y, z where y is unknown and x and z
            // have IDs 3 and 7 gives CategoryId in (3,7).
            string ids = "";
            foreach (var item in numbers)
            {
                Category cat = Obremex.Framework.BLL.Category.getModel("Gather.RuleType", item);
                if (cat == null)
                {
                    continue;
                }
                else ids = ids + cat.ID.ToString() + ",";
            }
            // Drops the trailing comma left by the loop.
            if (ids.Length > 0) ids = ids.Substring(0, ids.Length - 1);
            // If no number matched, -9999 (as in filterEqualCategoryNumber) gives no rows.
            if (string.IsNullOrEmpty(ids)) ids = "-9999";
            base.appendWhere("", string.Format("CategoryId in ({0})", ids));
        }
        /// <summary>
        /// filterEqualCategoryNumber
        /// </summary>
		/// <param name="categoryNumber">分类编号</param>
		public void filterEqualCategoryNumber(string categoryNumber)
        {
            // A null or empty number adds no filter at all, unlike an unknown number, which
            // filters on -9999.
            if (string.IsNullOrEmpty(categoryNumber)) return;
            int ids = -9999;
            Category cat = Obremex.Framework.BLL.Category.getModel("Gather.RuleType", categoryNumber);
            if (cat != null)
            {
                ids = cat.ID;
            }
            base.appendIntWhere4Equal("CategoryId", ids);
        }
        /// <summary>
        /// filter4Author
        /// </summary>
        /// <param name="id"></param>
        public void filter4Author(int id)
        {
            base.appendIntWhere4Equal("AuthorId", id);
        }
        /// <summary>
        /// The boolean is compared as 1 or 0, matching the int IsPrivate and IsInShop fields.
        /// </summary>
        public void filter4IsPrivate(bool IsPrivate)
        {
            base.appendIntWhere4Equal("IsPrivate", IsPrivate ? 1 : 0);
        }
		public void filter4IsInShop(bool IsInShop)
        {
            base.appendIntWhere4Equal("IsInShop", IsInShop ? 1 : 0);
        }

    }
}
