using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using System.Text.RegularExpressions;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.CommonLib.Architecture
{
    /// <summary>
    /// 数据访问对象的基类（SQL Server，System.Data.SqlClient）。
    /// 查询形如 SELECT [TOP n] {select} FROM {_from} [WHERE c1 And c2 …] [ORDER BY {order}]；
    /// 条件中的值都作为参数传递。连接字符串取自程序的 .config 文件：
    /// 默认为 connectionStrings 中的 "Default"，loadConnectString(name) 换成别的名字（如 "Content"）。
    /// </summary>
    public class DALObject
    {
        public const string DefaultConnectName = "Default";

        protected string _from = "";
        protected string _order = "";
        protected string _select = "*";
        protected int _topCount = 0;
        protected string _connectName;
        protected string _connectString;

        /// <summary>
        /// Conditions and their parameters only accumulate. Every query on this object uses all of
        /// them.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _wheres = new List<KeyValuePair<string, string>>();
        private readonly List<SqlParameter> _whereParams = new List<SqlParameter>();

        public DALObject()
        {
            loadConnectString(DefaultConnectName);
        }

        /// <summary>
        /// 换用 .config 中指定名字的连接字符串
        /// </summary>
        protected void loadConnectString(string name)
        {
            _connectName = name;
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[name];
            // A missing name leaves the string null. The error is raised only when a connection is
            // first needed.
            _connectString = cs == null ? null : cs.ConnectionString;
        }

        protected SqlConnection createConnection()
        {
            if (string.IsNullOrEmpty(_connectString))
                throw new ConfigurationErrorsException(string.Format("连接字符串 {0} 未配置", _connectName));
            return new SqlConnection(_connectString);
        }

        #region 查询条件

        public void setSelect(string list) { _select = list; }

        public void setTopCount(int n) { _topCount = n; }

        public void setOrder(string orderBy) { _order = orderBy; }

        public void appendOrder(string orderBy)
        {
            if (string.IsNullOrEmpty(_order)) _order = orderBy;
            else _order = _order + ", " + orderBy;
        }

        /// <summary>
        /// 追加一个原样的条件；key 是连接词（"" 即 And）
        /// </summary>
        public void appendWhere(string key, string where)
        {
            // The key is placed verbatim between conditions, for example "Or".
            _wheres.Add(new KeyValuePair<string, string>(string.IsNullOrEmpty(key) ? "And" : key, where));
        }

        private string addParam(object value)
        {
            // Numbered by count, so names stay unique within one object: @w0, @w1, ...
            string name = "@w" + _whereParams.Count;
            // A null value is sent as DBNull, because a parameter with a null Value is not sent as
            // SQL NULL.
            _whereParams.Add(new SqlParameter(name, value ?? DBNull.Value));
            return name;
        }

        public void appendIntWhere4Equal(string col, int v)
        {
            appendWhere("", col + " = " + addParam(v));
        }

        public void appendStringWhere4Equal(string col, string v)
        {
            appendWhere("", col + " = " + addParam(v));
        }

        public void appendStringWhere4Like(string col, string v, LikeMode m)
        {
            v = v ?? "";
            // For v "ab": Left gives "ab%", Right gives "%ab", any other mode gives "%ab%". A % or
            // _ inside v still acts as a wildcard.
            string p = m == LikeMode.Left ? v + "%" : (m == LikeMode.Right ? "%" + v : "%" + v + "%");
            appendWhere("", col + " Like " + addParam(p));
        }

        /// <summary>
        /// col In (1,2,3)；空列表不匹配任何行
        /// </summary>
        public void appendIntWhere4In(string col, string commaInts)
        {
            List<string> names = new List<string>();
            foreach (string s in (commaInts ?? "").Split(','))
            {
                if (s.Trim().Length == 0) continue;
                // Blank items are skipped, so "1,,2," gives two parameters. A non-numeric item
                // throws.
                names.Add(addParam(int.Parse(s.Trim())));
            }
            // "1 = 0" keeps an empty list valid SQL ("In ()" is not) and matches nothing.
            appendWhere("", names.Count == 0 ? "1 = 0" : col + " In (" + string.Join(",", names) + ")");
        }

        /// <summary>
        /// col In ('A','B')；各项已带引号（引号内的 '' 为一个单引号）；空列表不匹配任何行
        /// </summary>
        public void appendStringWhere4In(string col, string quotedList)
        {
            List<string> names = new List<string>();
            // Text outside quotes is ignored. For example, "'A','O''B'" gives the parameters A and
            // O'B.
            foreach (Match m in Regex.Matches(quotedList ?? "", "'((?:[^']|'')*)'"))
                names.Add(addParam(m.Groups[1].Value.Replace("''", "'")));
            appendWhere("", names.Count == 0 ? "1 = 0" : col + " In (" + string.Join(",", names) + ")");
        }

        /// <summary>
        /// [key|And] col {op|=} {string.Format(valueFormat, value)}；带引号的值（调用方已转义）作为参数传递
        /// </summary>
        public void appendStringWhere(string col, string key, string op, string valueFormat, string value)
        {
            string text = string.Format(valueFormat, value);
            string right = text;
            // Only a value wrapped in single quotes becomes a parameter, with '' unescaped.
            // Anything else, such as numbers or column names, is spliced in as text. For example,
            // format "'{0}'" with "x" gives col = @wN, while format "{0}" with 5 gives col = 5.
            if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'"))
                right = addParam(text.Substring(1, text.Length - 2).Replace("''", "'"));
            appendWhere(key, col + " " + (string.IsNullOrEmpty(op) ? "=" : op) + " " + right);
        }

        public void appendDateTimeWhere(string col, DateTime begin, DateTime end)
        {
            // Both ends are inclusive.
            appendWhere("", col + " >= " + addParam(begin) + " And " + col + " <= " + addParam(end));
        }

        /// <summary>
        /// col 在 at 前后 seconds 秒之内
        /// </summary>
        public void appendDateTimeWhere(string col, DateTime at, int seconds)
        {
            appendDateTimeWhere(col, at.AddSeconds(-seconds), at.AddSeconds(seconds));
        }

        protected string buildWhere()
        {
            if (_wheres.Count == 0) return "";
            StringBuilder sb = new StringBuilder(" Where ");
            for (int i = 0; i < _wheres.Count; i++)
            {
                // The first condition's key is never written. Each condition is wrapped in
                // parentheses, so an Or inside one cannot merge with its neighbours.
                if (i > 0) sb.Append(" ").Append(_wheres[i].Key).Append(" ");
                sb.Append("(").Append(_wheres[i].Value).Append(")");
            }
            return sb.ToString();
        }

        protected string buildQuery(int top)
        {
            // A top of 0 or less adds no Top clause.
            string sql = "Select " + (top > 0 ? "Top " + top + " " : "") + _select + " From " + _from + buildWhere();
            if (!string.IsNullOrEmpty(_order)) sql += " Order By " + _order;
            return sql;
        }

        #endregion

        #region 查询

        private DataTable query(string sql)
        {
            using (SqlConnection conn = createConnection())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                // Cloned because a SqlParameter can belong to only one command. Reusing the
                // originals in a second query would throw.
                foreach (SqlParameter p in _whereParams) cmd.Parameters.Add(((ICloneable)p).Clone());
                DataTable dt = new DataTable(_from);
                // Fill opens and closes the connection itself.
                using (SqlDataAdapter da = new SqlDataAdapter(cmd)) da.Fill(dt);
                return dt;
            }
        }

        private object scalar(string sql)
        {
            using (SqlConnection conn = createConnection())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                foreach (SqlParameter p in _whereParams) cmd.Parameters.Add(((ICloneable)p).Clone());
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行当前查询；没有行时也带着列结构
        /// </summary>
        public DataTable GetDT()
        {
            return query(buildQuery(_topCount));
        }

        /// <summary>
        /// 当前查询的第一行，没有则为 null
        /// </summary>
        public DataRow GetDR()
        {
            // When _select already starts with "top ", adding "Top 1" would give invalid SQL, so
            // _topCount is kept. For example, "top 5 *" returns the first of up to five rows.
            bool hasTop = _topCount > 0 || _select.TrimStart().StartsWith("top ", StringComparison.OrdinalIgnoreCase);
            DataTable dt = query(buildQuery(hasTop ? _topCount : 1));
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public int GetCount()
        {
            // Ignores _select, _topCount and _order.
            return Convert.ToInt32(scalar("Select Count(*) From " + _from + buildWhere()));
        }

        public decimal GetSum(string col)
        {
            object o = scalar("Select Sum(" + col + ") From " + _from + buildWhere());
            // Sum over no rows is NULL, which is returned as 0.
            return (o == null || o == DBNull.Value) ? 0 : Convert.ToDecimal(o);
        }

        public bool HasRecord()
        {
            return GetCount() > 0;
        }

        #endregion

        #region 执行

        private static void addParams(SqlCommand cmd, SqlParameter[] ps)
        {
            if (ps == null) return;
            foreach (SqlParameter p in ps)
            {
                // DateTime values before SqlDateTime.MinValue, such as DateTime.MinValue, are sent
                // as NULL because datetime cannot hold them. This changes the caller's parameter
                // objects, which then belong to this command.
                if (p.Value == null || (p.Value is DateTime && (DateTime)p.Value < SqlDateTime.MinValue.Value)) p.Value = DBNull.Value;
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// 在自己的连接上执行一条语句；有行受影响为 true，出错时记录日志并返回 false
        /// </summary>
        protected bool Execute(string sql, SqlParameter[] ps)
        {
            try
            {
                using (SqlConnection conn = createConnection())
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    addParams(cmd, ps);
                    conn.Open();
                    // False also when the statement ran but affected no rows, the same as on an
                    // error.
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return false;
            }
        }

        protected bool Execute(string sql)
        {
            return Execute(sql, null);
        }

        /// <summary>
        /// 在一个事务中执行全部语句：都成功则提交，否则回滚
        /// </summary>
        public bool ExecuteWithTran(ArrayList sqls)
        {
            // Statements are taken by ToString with no parameters. The first failure rolls back
            // all of them. An error while opening the connection is thrown, not logged.
            using (SqlConnection conn = createConnection())
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (object sql in sqls)
                    {
                        using (SqlCommand cmd = new SqlCommand(sql.ToString(), conn, tran))
                            cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.OutputException(ex);
                    tran.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// conn 为 null 时打开连接并开始事务，交回调用方；语句在 tran 中执行。
        /// 这里从不提交或关闭：由业务层提交或回滚并关闭连接。
        /// </summary>
        private SqlCommand commandWithTrans(string sql, SqlParameter[] ps, ref SqlConnection conn, ref SqlTransaction tran)
        {
            // Pass the returned conn and tran back in, so later statements share the same
            // transaction. Once conn is set, tran is used as given.
            if (conn == null)
            {
                conn = createConnection();
                conn.Open();
                tran = conn.BeginTransaction();
            }
            SqlCommand cmd = new SqlCommand(sql, conn, tran);
            addParams(cmd, ps);
            return cmd;
        }

        protected bool ExecuteSQLWithTrans(string sql, SqlParameter[] ps, ref SqlConnection conn, ref SqlTransaction tran)
        {
            // Exceptions reach the caller, which must roll back.
            using (SqlCommand cmd = commandWithTrans(sql, ps, ref conn, ref tran))
                return cmd.ExecuteNonQuery() > 0;
        }

        protected bool ExecuteSQLWithTransNoParam(string sql, ref SqlConnection conn, ref SqlTransaction tran)
        {
            return ExecuteSQLWithTrans(sql, null, ref conn, ref tran);
        }

        /// <summary>
        /// 同上，返回第一行第一列（如 select @@identity），没有则为 null
        /// </summary>
        protected object ExecuteScalarWithTrans(ref SqlConnection conn, ref SqlTransaction tran, string sql, SqlParameter[] ps)
        {
            using (SqlCommand cmd = commandWithTrans(sql, ps, ref conn, ref tran))
            {
                object o = cmd.ExecuteScalar();
                // DBNull becomes null, so null means either no row or a NULL value.
                return o == DBNull.Value ? null : o;
            }
        }

        /// <summary>
        /// 把数据表中新加的行（RowState 为 Added）插入 _from，在一个事务中；ID 列由数据库生成
        /// </summary>
        protected bool BulkInsert(DataTable dt)
        {
            // The ID column is skipped in any case of its name. Column names are bracketed, _from
            // is not.
            List<DataColumn> cols = new List<DataColumn>();
            foreach (DataColumn c in dt.Columns)
                if (!string.Equals(c.ColumnName, "ID", StringComparison.OrdinalIgnoreCase)) cols.Add(c);
            List<string> names = new List<string>(), ps = new List<string>();
            for (int i = 0; i < cols.Count; i++) { names.Add("[" + cols[i].ColumnName + "]"); ps.Add("@p" + i); }
            string sql = string.Format("Insert Into {0}({1}) Values({2})", _from, string.Join(",", names), string.Join(",", ps));

            using (SqlConnection conn = createConnection())
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only Added rows are inserted. Row states are not changed, so calling
                        // again inserts the same rows again.
                        if (dr.RowState != DataRowState.Added) continue;
                        using (SqlCommand cmd = new SqlCommand(sql, conn, tran))
                        {
                            // AddWithValue infers each type from the cell's value; empty cells are
                            // already DBNull.
                            for (int i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@p" + i, dr[cols[i]]);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.OutputException(ex);
                    tran.Rollback();
                    return false;
                }
            }
        }

        #endregion
    }
}
