using System.IO;
using Obremex.CommonLib.App;
using Xunit;

namespace CommonLib.Tests
{
    /// <summary>
    /// C# compiled at run time (CodeDOM, Mono's mcs), then created and called.
    /// </summary>
    public class CSharpAssemblyTests
    {
        private const string Code = @"//ReferenceBegin
//System.Xml.dll
//ReferenceEnd
namespace Demo
{
    public class Greeter
    {
        public string Hello(string name) { return ""你好 "" + name + "" "" + new System.Xml.XmlDocument().GetType().Name; }
    }
    public static class Tools
    {
        public static int Twice(int x) { return 2 * x; }
    }
}";

        [Fact]
        public void CompilesAClassFromAFileAndRunsItsMethod()
        {
            string file = Path.Combine(Path.GetTempPath(), "csa-" + System.Guid.NewGuid().ToString("N") + ".cs");
            File.WriteAllText(file, Code);
            try
            {
                CSharpAssembly csa = CSharpAssembly.LoadCodeFromFile(file, Path.GetTempPath());
                Assert.NotNull(csa);
                Assert.True(csa.MethodIsExist("Demo", "Greeter", "Hello"));
                Assert.False(csa.MethodIsExist("Demo", "Greeter", "Bye"));
                Assert.Equal("你好 相册 XmlDocument", csa.RunMethod("Demo", "Greeter", "Hello", new object[] { "相册" }));
                Assert.True(csa.MethodIsExist("Demo", "Tools", "Twice"));
                Assert.Equal(6, csa.RunMethod("Demo", "Tools", "Twice", new object[] { 3 }));
                object greeter = csa.CreateInstance("Demo", "Greeter");
                Assert.Equal("你好 x XmlDocument", csa.RunMethod(greeter, "Hello", new object[] { "x" }));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ACompileErrorGivesNullAndIsLogged()
        {
            Assert.Null(CSharpAssembly.LoadCode("namespace Demo { public class Broken { int x = ; } }", ""));
            Assert.Contains("编译错误", File.ReadAllText(TestPaths.UpdateLog));
            Assert.Null(CSharpAssembly.LoadCodeFromFile("/nonexistent/x.cs", ""));
        }
    }
}
