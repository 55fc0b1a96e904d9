/*
 * Defines the application's database layout on top of the shared Controller base, with 201810 as
 * the current schema version. create_new_schema has the base build its schema first, then adds the
 * request history, save history and favorite tables. update_schema adds the MultiLanguage table
 * for databases stored under an older version, then hands off to the base upgrade.
 */
using Obremex.CommonLib.Sqlite;
using Obremex.CommonLib.Util;

namespace Obremex.Download
{
    public class DBController : Controller
    {
        public DBController()
        {
            _curDbVersion = 201810;
        } // DBController

        public override bool create_new_schema(string filepath)
        {
            base.create_new_schema(filepath);

            // 创建请求历史表
            string query = string.Format("create table {0} (Id INTEGER PRIMARY KEY, Number varchar(32), Name varchar(32), Url varchar(1024), Time datetime)", Model.RequestHistory.TableName);
            SqlLiteHelper.Instance.executeNonQuery(query);

            // 创建保存历史表
            query = string.Format("create table {0} (Id INTEGER PRIMARY KEY, Folder varchar(1024), Time datetime)", Model.SaveHistory.TableName);
            SqlLiteHelper.Instance.executeNonQuery(query);

            // 创建收藏表
            query = string.Format("create table {0} (Id INTEGER PRIMARY KEY, Name varchar(64), SiteNumber varchar(32), Url varchar(1024), Remark text)", Model.Favorite.TableName);
            SqlLiteHelper.Instance.executeNonQuery(query);

            return true;
        } // create_new_schema

        public override bool update_schema()
        {
            int dbVersion = getDbVersion();
            string query = "";
            // A database stored below 201810, e.g. 201805, gets the MultiLanguage table here; one
            // already at 201810 skips this step.
            if (dbVersion < 201810)
            {
                query = string.Format("create table {0} (Id INTEGER PRIMARY KEY, Category varchar(64), Key varchar(256), Value text, Remark text)", CommonLib.Sqlite.Model.MultiLanguage.TableName);
                SqlLiteHelper.Instance.executeNonQuery(query);
            }
            return base.update_schema();
        } // update_schema
    } // DBController
} // namespace
