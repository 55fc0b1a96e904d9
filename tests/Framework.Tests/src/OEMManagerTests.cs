using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// OEMManager reads the identity of the program it runs in from the exe's version information.
    /// The test builds a small rebranded program beside the framework and runs it.
    /// </summary>
    public class OEMManagerTests
    {
        /// <summary>
        /// OEMManager reads these attributes; the expected output line below repeats their values.
        /// </summary>
        private const string Program = @"
using System.Reflection;
[assembly: AssemblyTrademark(""OEM-0815"")]
[assembly: AssemblyProduct(""相册下载专家"")]
[assembly: AssemblyInformationalVersion(""3.2.1"")]
[assembly: AssemblyFileVersion(""3.2.1.0"")]
class P
{
    static void Main()
    {
        var oem = Obremex.Framework.Cloud.OEMManager.Instance;
        System.Console.WriteLine(oem.init() + ""|"" + oem.isOEM + ""|"" + oem.Number + ""|"" + oem.ProductName + ""|"" + oem.Version);
    }
}";

        [Fact]
        public void ReadsTheOEMIdentityOfTheExe()
        {
            string dir = Path.GetDirectoryName(typeof(Obremex.Framework.Cloud.OEMManager).Assembly.Location);
            // Written beside Obremex.Framework.dll so the exe finds it when run. The random name
            // keeps runs apart, and the finally block deletes the file.
            string exe = Path.Combine(dir, "oem-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".exe");
            try
            {
                var cp = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", Path.Combine(dir, "Obremex.Framework.dll") }, exe)
                {
                    GenerateExecutable = true
                };
                var cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(cp, Program);
                // The compiler output goes into the failure message.
                Assert.False(cr.Errors.HasErrors, string.Join("\n", cr.Output.Cast<string>()));

                var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir });
                // Stdout is read to its end before WaitForExit, so a full pipe cannot block the
                // child.
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                // init result, isOEM, Number (equal to AssemblyTrademark), product name,
                // informational version.
                Assert.Equal("True|True|OEM-0815|相册下载专家|3.2.1", output);
            }
            finally
            {
                File.Delete(exe);
            }
        }
    }
}
