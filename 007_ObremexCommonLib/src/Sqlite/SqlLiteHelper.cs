using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.Sqlite
{
    /// <summary>
    /// 本地 SQLite 数据库：执行 SQL，查询结果每行一个 Hashtable（键为列名）。
    /// SQL 中的 @p0、@p1 ... 依次取 args 的值。
    /// </summary>
    public class SqlLiteHelper
    {
        /// <summary>
        /// One shared instance that holds only the file path; each call opens its own connection.
        /// </summary>
        private static SqlLiteHelper _instance = new SqlLiteHelper();
        public static SqlLiteHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Defaults to data.db beside the executable until create_new_schema sets FilePath.
        /// </summary>
        private string _filepath = System.IO.Path.Combine(Application.StartupPath, "data.db");

        /// <summary>
        /// 数据库文件，不存在时在第一次执行 SQL 时创建
        /// </summary>
        public string FilePath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }

        private SqliteCommand createCommand(string sql, object[] args)
        {
            // A new connection on every call; callers close it through the using on
            // cmd.Connection.
            SqliteConnection conn = new SqliteConnection("Data Source=" + _filepath);
            conn.Open();
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                // Names are @p0, @p1 ... by position in args; a null argument is stored as SQL
                // NULL.
                cmd.Parameters.Add(new SqliteParameter("@p" + i, args[i] ?? DBNull.Value));
            }
            return cmd;
        }

        public bool executeNonQuery(string sql, params object[] args)
        {
            try
            {
                // Disposing a command does not close its connection, hence the second using.
                using (SqliteCommand cmd = createCommand(sql, args))
                using (cmd.Connection)
                {
                    // The affected-row count is discarded, so zero matched rows still returns
                    // true.
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged together with the SQL and reported as false, never thrown.
                Log.OutputException(ex);
                Log.OutputInfo(sql);
                return false;
            }
        }

        public object executeScalar(string sql, params object[] args)
        {
            try
            {
                using (SqliteCommand cmd = createCommand(sql, args))
                using (cmd.Connection)
                {
                    return cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                Log.OutputInfo(sql);
                return null;
            }
        }

        public bool hasRecord(string sql, params object[] args)
        {
            // Reads every row only to count them; a query error also gives false.
            return query(sql, args).Count > 0;
        }

        /// <summary>
        /// NULL 列的值为 DBNull.Value（ToString() 为 ""）；出错时返回空表
        /// </summary>
        public List<Hashtable> query(string sql, params object[] args)
        {
            List<Hashtable> rows = new List<Hashtable>();
            try
            {
                using (SqliteCommand cmd = createCommand(sql, args))
                using (cmd.Connection)
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Hashtable row = new Hashtable();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Keys are column names, so two columns with the same name keep only
                            // the last value.
                            row[reader.GetName(i)] = reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                Log.OutputInfo(sql);
            }
            return rows;
        }
    }
}
