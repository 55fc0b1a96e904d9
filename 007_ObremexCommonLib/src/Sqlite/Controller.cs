using System;

namespace Obremex.CommonLib.Sqlite
{
    /// <summary>
    /// 数据库结构：建立公用的表（设置、多语言），版本号记在 SQLite 的 user_version 里
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// 本程序的数据库版本，如 201810
        /// </summary>
        protected int _curDbVersion = 0;

        /// <summary>
        /// 打开（没有时创建）数据库文件，建立公用的表并记下版本
        /// </summary>
        public virtual bool create_new_schema(string filepath)
        {
            // Must come first: every later statement opens a connection to this path, and the file
            // is created on that first open.
            SqlLiteHelper.Instance.FilePath = filepath;
            bool ok = SqlLiteHelper.Instance.executeNonQuery(string.Format("create table if not exists {0} (Id INTEGER PRIMARY KEY, GroupCode varchar(64), Key varchar(256), Value text, Remark text)", BAL.Setting.TableName));
            ok = ok && SqlLiteHelper.Instance.executeNonQuery(string.Format("create table if not exists {0} (Id INTEGER PRIMARY KEY, Category varchar(64), Key varchar(256), Value text, Remark text)", Model.MultiLanguage.TableName));
            // The version is stamped only when both tables were created, so a failure leaves the
            // old user_version.
            return ok && setDbVersion(_curDbVersion);
        }

        /// <summary>
        /// 子类升级完表结构后调用，记下当前版本
        /// </summary>
        public virtual bool update_schema()
        {
            return setDbVersion(_curDbVersion);
        }

        public int getDbVersion()
        {
            object v = SqlLiteHelper.Instance.executeScalar("PRAGMA user_version");
            // A failed read returns null and counts as version 0, the same as a new file.
            return v == null ? 0 : Convert.ToInt32(v);
        }

        private bool setDbVersion(int version)
        {
            return SqlLiteHelper.Instance.executeNonQuery("PRAGMA user_version = " + version);
        }
    }
}
