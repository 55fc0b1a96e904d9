using System;
using System.IO;
using Obremex.CommonLib.App;
using Tests.Common;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// What the program's start does before the framework is used: config.xml (product, the web service's
    /// hosts) and license.xml in the program's folder, loaded through Global. The hosts point at the web
    /// service stand-in, started on a copy of data/webservice.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public readonly WebServiceStandIn Service;
        public readonly string Folder;

        public ServiceFixture()
        {
            Service = new WebServiceStandIn(Path.Combine(TestEnv.RepoRoot, "tests", "Framework.Tests", "data", "webservice"));
            Folder = Path.Combine(Path.GetTempPath(), "framework-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "config.xml"),
                "<Configuration>" +
                "<Item Key=\"ProductCode\" Value=\"PPD\"/>" +
                "<Item Key=\"ProductShortName\" Value=\"相册下载\"/>" +
                "<Item Key=\"WebServiceHosts\" Value=\"" + Service.Host + "\"/>" +
                "</Configuration>");
            Global.config.setFilename(Path.Combine(Folder, "config.xml"));
            Global.config.loadConfig();
            Global.license.setFilename(Path.Combine(Folder, "license.xml"));
            Global.license.loadConfig();
        }

        public string ConfigText
        {
            get { return File.ReadAllText(Path.Combine(Folder, "config.xml")); }
        }

        public void Dispose()
        {
            Service.Dispose();
            try { Directory.Delete(Folder, true); } catch { }
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
