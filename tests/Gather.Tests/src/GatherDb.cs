using System;
using System.IO;
using Tests.Common;
using Xunit;

namespace Gather.Tests
{
    /// <summary>
    /// The SQL Server stand-in with the shipped schemas (business tables and Gather.sql), the "Default"
    /// connection string pointed at it; shared by the tests of this assembly.
    /// </summary>
    public sealed class GatherDb : IDisposable
    {
        public readonly SqlServerStandIn Server;

        public GatherDb()
        {
            Server = SqlServerStandIn.Start();
            Server.UseFor("Default", "Content");
        }

        public static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(TestEnv.RepoRoot, "tests", "Gather.Tests", "data", name));
        }

        /// <summary>
        /// A registered user holding the given points; returns its id.
        /// </summary>
        public static int NewUser(int score)
        {
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Assert.True(Obremex.Framework.BLL.User.Register(name, name, "pw", "127.0.0." + new Random().Next(1, 250), "", score));
            return Obremex.Framework.BLL.User.getModelByLoginName(name).ID;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<GatherDb> { }
}
