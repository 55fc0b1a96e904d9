/*
 * Stores and lists favorites in the favorite table through the shared SqlLiteHelper instance.
 * Queries are built as text, with each string value passed through escape_sql first. Adding skips
 * the insert when the same SiteNumber and Url pair already exists, and listing maps every returned
 * row onto a Model.Favorite ordered by site number.
 */
using Obremex.CommonLib.Sqlite;
using Obremex.CommonLib.Util;
using Obremex.Download.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obremex.Download.BLL
{
    public class Favorite
    {
        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string escape_sql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        } // escape_sql

        public static bool add_request_history(Model.Favorite model)
        {
            string query = string.Format("select * from {0} where SiteNumber='{1}' and Url='{2}' limit 1", Model.Favorite.TableName, escape_sql(model.SiteNumber), escape_sql(model.Url));
            // A favorite already saved under the same SiteNumber and Url counts as success, so
            // repeated adds leave one row.
            if (SqlLiteHelper.Instance.hasRecord(query))
                return true;
            // Id is left out so SQLite assigns it through the INTEGER PRIMARY KEY column.
            query = string.Format("insert into {0} (SiteNumber, name, url, remark) values ('{1}', '{2}', '{3}', '{4}')", Model.Favorite.TableName, escape_sql(model.SiteNumber), escape_sql(model.Name), escape_sql(model.Url), escape_sql(model.Remark));
            return SqlLiteHelper.Instance.executeNonQuery(query);
        } // add_request_history

        /// <summary>
        /// 获取收藏
        /// </summary>
        public static List<Model.Favorite> get_request_history()
        {
            string query = string.Format("select * from {0} order by SiteNumber", Model.Favorite.TableName);
            List<Hashtable> queryRes = SqlLiteHelper.Instance.query(query);
            List<Model.Favorite> result = new List<Model.Favorite>();
            foreach(Hashtable record in queryRes)
            {
                Model.Favorite model = new Model.Favorite();
                model.Id = Int32.Parse(record["Id"].ToString());
                model.Name = record["Name"].ToString();
                model.SiteNumber = record["SiteNumber"].ToString();
                model.Url = record["Url"].ToString();
                model.Remark = record["Remark"].ToString();
                result.Add(model);
            }
            return result;
        } // get_request_history
    } // Favorite
} // namespace
