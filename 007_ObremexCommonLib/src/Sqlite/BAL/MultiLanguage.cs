using System;
using System.Collections;
using System.Collections.Generic;

namespace Obremex.CommonLib.Sqlite.BAL
{
    /// <summary>
    /// 多语言表的读写
    /// </summary>
    public class MultiLanguage
    {
        private static string T
        {
            get { return Model.MultiLanguage.TableName; }
        }

        /// <summary>
        /// Renames the key in every category at once; returns true even when no row matched.
        /// </summary>
        public static bool update_key(string old_key, string new_key)
        {
            return SqlLiteHelper.Instance.executeNonQuery(string.Format("update {0} set Key = @p0 where Key = @p1", T), new_key, old_key);
        }

        /// <summary>
        /// 没有时为 null
        /// </summary>
        public static Model.MultiLanguage get_model(string category, string key)
        {
            // Only the first matching row is read; a NULL text column becomes "" through
            // DBNull.ToString(), never null.
            foreach (Hashtable row in SqlLiteHelper.Instance.query(string.Format("select * from {0} where Category = @p0 and Key = @p1 limit 1", T), category, key))
            {
                Model.MultiLanguage model = new Model.MultiLanguage();
                model.Id = Convert.ToInt32(row["Id"]);
                model.Category = row["Category"].ToString();
                model.Key = row["Key"].ToString();
                model.Value = row["Value"].ToString();
                model.Remark = row["Remark"].ToString();
                return model;
            }
            return null;
        }

        /// <summary>
        /// Id 大于 0 时修改，否则插入
        /// </summary>
        public static bool update_model(Model.MultiLanguage model)
        {
            // Id 0 marks a model never saved; the Id that SQLite assigns on insert is not copied
            // back, so saving the same model twice inserts two rows.
            if (model.Id > 0)
            {
                return SqlLiteHelper.Instance.executeNonQuery(string.Format("update {0} set Category = @p0, Key = @p1, Value = @p2, Remark = @p3 where Id = @p4", T),
                    model.Category, model.Key, model.Value, model.Remark, model.Id);
            }
            return SqlLiteHelper.Instance.executeNonQuery(string.Format("insert into {0} (Category, Key, Value, Remark) values (@p0, @p1, @p2, @p3)", T),
                model.Category, model.Key, model.Value, model.Remark);
        }

        public static IEnumerable<string> get_categorys()
        {
            // Each distinct value appears once, ordered by the first row that used it (smallest
            // Id).
            return column(string.Format("select Category from {0} group by Category order by min(Id)", T), "Category");
        }

        public static IEnumerable<string> get_keys()
        {
            return column(string.Format("select Key from {0} group by Key order by min(Id)", T), "Key");
        }

        private static List<string> column(string sql, string name)
        {
            List<string> list = new List<string>();
            // A failed query yields an empty list, so an error looks the same as no rows.
            foreach (Hashtable row in SqlLiteHelper.Instance.query(sql))
            {
                list.Add(row[name].ToString());
            }
            return list;
        }

        /// <summary>
        /// 没有时为 null
        /// </summary>
        public static object get_value(string category, string key)
        {
            Model.MultiLanguage model = get_model(category, key);
            return model == null ? null : model.Value;
        }

        /// <summary>
        /// Updates the row when the pair exists, otherwise inserts one; the table has no unique
        /// constraint, so this lookup is what keeps each pair to one row.
        /// </summary>
        public static bool set_value(string category, string key, string value)
        {
            Model.MultiLanguage model = get_model(category, key);
            if (model == null)
            {
                model = new Model.MultiLanguage();
                model.Category = category;
                model.Key = key;
            }
            model.Value = value;
            return update_model(model);
        }

        /// <summary>
        /// Removes every key of the category.
        /// </summary>
        public static bool delete(string category)
        {
            return SqlLiteHelper.Instance.executeNonQuery(string.Format("delete from {0} where Category = @p0", T), category);
        }

        public static bool delete_by_key(string key)
        {
            return SqlLiteHelper.Instance.executeNonQuery(string.Format("delete from {0} where Key = @p0", T), key);
        }
    }
}
