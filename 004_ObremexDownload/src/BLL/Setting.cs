/*
 * Reads and writes key/value rows in the SQLite settings table. Each SQL statement is built as
 * text and run through SqlLiteHelper.Instance. Rows come back mapped into Model.Setting objects or
 * as a bare value, and every string goes through Escape before it is put into a statement.
 */
using System.Collections.Generic;
using System.Collections;
using Obremex.CommonLib.Sqlite;
using Obremex.CommonLib.Util;
using Obremex.Download.Model;

namespace Obremex.Download.BLL
{
    public class Setting
    {
        /// <summary>
        /// 执行增加或修改操作
        /// </summary>
        public static bool update_setting(Model.Setting model)
        {
            string sql = ""; // 保存插入sql
            // An Id above zero means an existing row, which is updated by Id with an early return;
            // zero or a negative Id falls through to an insert.
            if (model.Id > 0)
            {
                sql = string.Format("update {0} set Value='{2}', GroupCode='{3}', Key='{4}', Remark='{5}' where Id={1}",
                    Model.Setting.TableName, model.Id, Escape(model.Value), Escape(model.GroupCode), Escape(model.Key), Escape(model.Remark));
                // 执行修改
                return SqlLiteHelper.Instance.executeNonQuery(sql);
            }
            else // insert
            {
                // Id is left out of the insert, so the model passed in keeps its old Id after this
                // call.
                sql = string.Format("insert into {0} (GroupCode, Key, Value, Remark) values ('{1}', '{2}', '{3}', '{4}')",
                    Model.Setting.TableName, Escape(model.GroupCode), Escape(model.Key), Escape(model.Value), Escape(model.Remark));
            }
            // 执行插入操作
            var result = SqlLiteHelper.Instance.executeNonQuery(sql);

            return result;
        }

    /// <summary>
        /// get all setting
        /// </summary>
        public static List<Model.Setting> get_setting()
        {
            string sql = string.Format("select * from {0}", Model.Setting.TableName);
            List<Hashtable> dataset = SqlLiteHelper.Instance.query(sql);
            List<Model.Setting> settinglist = new List<Model.Setting>();
            foreach (var data in dataset)
            {
                var theModel = new Model.Setting();
                // int.Parse throws if a row's Id text is not an integer.
                theModel.Id = int.Parse(data["Id"].ToString());
                theModel.GroupCode = data["GroupCode"].ToString();
                theModel.Key = data["Key"].ToString();
                theModel.Value = data["Value"].ToString();
                theModel.Remark = data["Remark"].ToString();
                settinglist.Add(theModel);
            }
            return settinglist;
        }

        public static Model.Setting get_setting(string key)
        {
            string sql = string.Format("select * from {0} where key = '{1}'", Model.Setting.TableName, Escape(key));
            List<Hashtable> dataset = SqlLiteHelper.Instance.query(sql);
            // Only the first matching row is used, and any other row with the same key is ignored.
            foreach (var data in dataset)
            {
                var theModel = new Model.Setting();
                theModel.Id = int.Parse(data["Id"].ToString());
                theModel.GroupCode = data["GroupCode"].ToString();
                theModel.Key = data["Key"].ToString();
                theModel.Value = data["Value"].ToString();
                theModel.Remark = data["Remark"].ToString();
                return theModel; // find it
            }
            // not find
            return null;
        }

        /// <summary>
        /// A missing key and a stored empty value both return an empty string, so callers cannot
        /// tell them apart.
        /// </summary>
        public static string get_setting_value(string key)
        {
            string sql = string.Format("select * from {0} where Key = '{1}'", Model.Setting.TableName, Escape(key));
            List<Hashtable> dataset = SqlLiteHelper.Instance.query(sql);
            foreach (var data in dataset)
            {
                return data["Value"].ToString();
            }
            // not find
            return "";
        }

        /// <summary>
        /// Doubles each single quote for use in a SQL literal, so O'Neil becomes O''Neil. Null
        /// stays null, and string.Format then writes it as an empty string.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
