/*
 * Keeps a list of distinct save folders in the save_history table. add_save_history inserts a
 * folder with the current time unless that folder is already present. get_save_history returns up
 * to max_count folders, newest first, mapping each row onto a Model.SaveHistory.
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
    public class SaveHistory
    {
        /// <summary>
        /// Doubles single quotes so a path keeps its quotes inside the literal, e.g. C:\Bob's
        /// becomes C:\Bob''s; null stays null.
        /// </summary>
        private static string escape_sql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        } // escape_sql

        public static bool add_save_history(Model.SaveHistory model)
        {
            string query = string.Format("select * from {0} where Folder='{1}' limit 1", Model.SaveHistory.TableName, escape_sql(model.Folder));
            // The folder is matched exactly, so a folder already in the table keeps its first Time
            // and the call returns true.
            if (SqlLiteHelper.Instance.hasRecord(query))
                return true;
            query = string.Format("insert into {0} (Folder, Time) values ('{1}', '{2}')", Model.SaveHistory.TableName, escape_sql(model.Folder), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            return SqlLiteHelper.Instance.executeNonQuery(query);
        } // add_save_history

        /// <summary>
        /// 获取历史
        /// </summary>
        public static List<Model.SaveHistory> get_save_history(int max_count)
        {
            // Time is stored as fixed-width yyyy-MM-dd HH:mm:ss text, so descending order puts the
            // newest folders first.
            string query = string.Format("select * from {0} order by Time desc limit {1}", Model.SaveHistory.TableName, max_count);
            List<Hashtable> queryRes = SqlLiteHelper.Instance.query(query);
            List<Model.SaveHistory> result = new List<Model.SaveHistory>();
            foreach(Hashtable record in queryRes)
            {
                Model.SaveHistory model = new Model.SaveHistory();
                model.Id = Int32.Parse(record["Id"].ToString());
                model.Folder = record["Folder"].ToString();
                model.Time = DateTime.Parse(record["Time"].ToString());
                result.Add(model);
            }
            return result;
        } // get_save_history
    } // SaveHistory
} // namespace
