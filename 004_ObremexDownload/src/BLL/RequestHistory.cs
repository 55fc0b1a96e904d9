/*
 * Records requested sites and URLs in the request_history table and reads them back newest first.
 * The model's SiteNumber and SiteName are kept in the Number and Name columns. An insert is
 * skipped when the number and URL pair already exists, and clear_all deletes every row.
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
    public class RequestHistory
    {
        /// <summary>
        /// Doubles single quotes so values stay inside their SQL literals; null passes through
        /// unchanged.
        /// </summary>
        private static string escape_sql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        } // escape_sql

        public static bool add_request_history(Model.RequestHistory model)
        {
            string query = string.Format("select * from {0} where Number='{1}' and Url='{2}' limit 1", Model.RequestHistory.TableName, escape_sql(model.SiteNumber), escape_sql(model.Url));
            // An existing pair returns true without inserting, so the stored Time stays that of
            // the first request.
            if (SqlLiteHelper.Instance.hasRecord(query))
                return true;
            // The lower-case column names still match the table because SQLite identifiers are
            // case-insensitive.
            query = string.Format("insert into {0} (number, name, url, time) values ('{1}', '{2}', '{3}', '{4}')", Model.RequestHistory.TableName, escape_sql(model.SiteNumber), escape_sql(model.SiteName), escape_sql(model.Url), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            return SqlLiteHelper.Instance.executeNonQuery(query);
        } // add_request_history

        /// <summary>
        /// 获取历史
        /// </summary>
        public static List<Model.RequestHistory> get_request_history(string number, int max_count)
        {
            // The yyyy-MM-dd HH:mm:ss text sorts in time order, so 2018-10-05 09:00:00 comes
            // before 2018-09-30 23:59:59 in descending order. max_count caps the number of rows
            // returned.
            string query = string.Format("select * from {0} where number = '{1}' order by Time desc limit {2}", Model.RequestHistory.TableName, escape_sql(number), max_count);
            List<Hashtable> queryRes = SqlLiteHelper.Instance.query(query);
            List<Model.RequestHistory> result = new List<Model.RequestHistory>();
            foreach(Hashtable record in queryRes)
            {
                Model.RequestHistory model = new Model.RequestHistory();
                model.Id = Int32.Parse(record["Id"].ToString());
                model.SiteNumber = record["Number"].ToString();
                model.SiteName = record["Name"].ToString();
                model.Time = DateTime.Parse(record["Time"].ToString());
                model.Url = record["Url"].ToString();
                result.Add(model);
            }
            return result;
        } // get_request_history

        public static bool clear_all()
        {
            string query = string.Format("delete from {0}", Model.RequestHistory.TableName);
            return SqlLiteHelper.Instance.executeNonQuery(query);
        }
    } // RequestHistory
} // namespace
