using System;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Tests.Common
{
    /// <summary>
    /// Starts stubs/sqlserver (the SQL Server stand-in) on a free port over an SQLite file made from the
    /// schemas that ship with the code (every */sql/*.sql under the repository), and stops it on Dispose.
    /// </summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        public readonly int Port;
        public readonly string DbPath;
        private readonly Process _process;
        private readonly bool _tempDb;

        /// <summary>what System.Data.SqlClient connects with</summary>
        public string ConnectionString
        {
            get { return "Data Source=127.0.0.1," + Port + ";Initial Catalog=Obremex;User ID=sa;Password=standin"; }
        }

        public static SqlServerStandIn Start(string dbPath = null)
        {
            return new SqlServerStandIn(dbPath);
        }

        /// <param name="dbPath">database file; null starts on a fresh one that Dispose deletes</param>
        public SqlServerStandIn(string dbPath = null)
        {
            _tempDb = dbPath == null;
            DbPath = dbPath ?? Path.Combine(Path.GetTempPath(), "sqlserver-" + Guid.NewGuid().ToString("N") + ".db");
            Port = TestEnv.FreePort();
            string script = Path.Combine(TestEnv.RepoRoot, "stubs", "sqlserver", "sqlserver.py");
            var schemas = Directory.GetDirectories(TestEnv.RepoRoot)
                .Select(d => Path.Combine(d, "sql")).Where(Directory.Exists)
                .SelectMany(d => Directory.GetFiles(d, "*.sql")).OrderBy(f => f, StringComparer.Ordinal);
            string args = string.Format("\"{0}\" {1} \"{2}\" {3}", script, Port, DbPath,
                string.Join(" ", schemas.Select(f => "\"" + f + "\"")));
            _process = TestEnv.StartAndWait("python3", args, Port);
        }

        /// <summary>
        /// Points the named connection strings of the running program (e.g. "Default", "Content", as the
        /// DAL reads them from ConfigurationManager) at this stand-in. The settings read from the .config
        /// are read-only and Mono does not read the file again, so the list is opened by its flag.
        /// </summary>
        public void UseFor(params string[] names)
        {
            ConnectionStringSettingsCollection list = ConfigurationManager.ConnectionStrings;
            foreach (string field in new[] { "readOnly", "_bReadOnly", "bReadOnly" })
            {
                FieldInfo f = typeof(ConfigurationElement).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                    ?? typeof(ConfigurationElementCollection).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                    f.SetValue(list, false);
            }
            foreach (string name in names)
            {
                list.Remove(name);
                list.Add(new ConnectionStringSettings(name, ConnectionString, "System.Data.SqlClient"));
            }
        }

        public void Dispose()
        {
            TestEnv.Stop(_process);
            if (_tempDb)
                foreach (string f in new[] { DbPath, DbPath + "-wal", DbPath + "-shm" })
                    try { File.Delete(f); } catch { }
        }
    }
}
