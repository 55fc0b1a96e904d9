using System;
using System.Configuration;
using Tests.Common;
using Xunit;

namespace Obremex.Tests
{
    /// <summary>
    /// One SQL Server stand-in on a fresh database with the shipped schema for all the tests; its address
    /// is written into the connection strings of this assembly's .config file (Obremex.Tests.dll.config),
    /// where the DAL reads them ("Default" and "Content").
    /// </summary>
    public sealed class Db : IDisposable
    {
        public readonly SqlServerStandIn Server = SqlServerStandIn.Start();

        public Db()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            foreach (string name in new[] { "Default", "Content" })
                config.ConnectionStrings.ConnectionStrings[name].ConnectionString = Server.ConnectionString;
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("connectionStrings");
            Server.UseFor("Default", "Content"); // Mono keeps the settings it read at start
        }

        public void Dispose() { Server.Dispose(); }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<Db> { }
}

namespace Obremex.Tests
{
    using Obremex.Framework.BLL;

    public static class Seed
    {
        /// <summary>registers a user from its own IP (the per-IP limit stays out of the way) and reads it back</summary>
        public static Obremex.Framework.Model.User NewUser(string loginName, string password = "pw")
        {
            Assert.True(User.Register(loginName, "nick", password, "ip-" + loginName));
            return User.getModelByLoginName(loginName);
        }
    }
}
