using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Obremex.Framework.Cloud;
using Obremex.Framework.UI.WinForm;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// Modules the service delivers (PythonManager, CSharpManager) and language packs (MultiLanguage).
    /// </summary>
    [Collection("service")]
    public class ModuleTests
    {
        /// <summary>
        /// The fixture is taken but not kept; the "service" collection still shares the running
        /// service.
        /// </summary>
        public ModuleTests(ServiceFixture env)
        {
        }

        [Fact]
        public void ServerModulesRunAndALanguagePackTranslatesAForm()
        {
            var py = PythonManager.Instance;
            // The empty piece between ",," is dropped and spaces are trimmed, so "a, b,,c" gives
            // three items.
            Assert.Equal(new List<string> { "a", "b", "c" }, py.Run<List<string>>("Album.tools", "split_tags", "a, b,,c"));
            // The argument 2 asks for two photos; index 1 is "photo2.jpg".
            List<Hashtable> photos = py.Run<List<Hashtable>>("Album.tools", "photos", 2);
            Assert.Equal(2, photos.Count);
            Assert.Equal("photo2.jpg", photos[1]["name"]);
            // the #debug_begin..#debug_end part is cut out of what the service sent
            Assert.Equal(12, py.Run<int>("Album.tools", "size_of", 3, 4));

            Assert.Equal(5, CSharpManager.Instance.Run("Album.calc", "Add", 2, 3));
            Assert.Equal("旗舰店/第2页", CSharpManager.Instance.Run("Album.calc", "Folder", "旗舰店", 2));

            Assert.Equal(new List<string> { "zh-CN", "en" }, MultiLanguage.getSupportLanguageList());
            // The pack applies to forms built after load; LicenseInfoForm is created only
            // afterwards.
            Assert.True(MultiLanguage.load("en"));
            string caption = null, close = null;
            new FormDriver().On<LicenseInfoForm>(f =>
            {
                caption = f.Text;
                close = FormDriver.Field<Button>(f, "btnClose").Text;
                f.Close();
            }).Run(() => new LicenseInfoForm());
            Assert.Equal("Licence", caption);
            Assert.Equal("Close", close);
            // "复制" is only the fallback; the loaded pack overrides it.
            Assert.Equal("Copy", MultiLanguage.GetString("LicenseInfoForm.btnCopy", "复制"));
        }

        [Fact]
        public void ModulesNeedingANewerProgramOrMissingGiveNothing()
        {
            // A module that needs a newer program gives null and leaves LowVersion in _errorCode.
            Assert.Null(PythonManager.Instance.Run<string>("Album.newer", "hello"));
            Assert.Equal(PythonManager.ErrorCode.LowVersion, PythonManager.Instance._errorCode);
            var driver = new FormDriver().On<BaseForm>(f =>
            {
                f.call_python("newer", "hello");
                f.Close();
            });
            // "Album" is the prefix of the module names used above.
            driver.Run(() => new BaseForm { Name = "Album" });
            // Through a form, the LowVersion case reaches the user as exactly one upgrade message.
            Assert.Equal(new[] { "此功能需升级到最新版本才能正常运行" }, driver.Messages);

            // Unlike LowVersion, a missing module gives an empty list rather than null and leaves
            // no error code.
            Assert.Empty(PythonManager.Instance.Run<List<string>>("Album.missing", "split_tags", "a"));
            Assert.Equal(PythonManager.ErrorCode.None, PythonManager.Instance._errorCode);
            // the //debug_begin..//debug_end part never reaches the compiler
            Assert.Null(CSharpManager.Instance.Run("Album.calc", "Debug"));
            // A missing C# module gives null.
            Assert.Null(CSharpManager.Instance.Run("Album.missing", "Add", 1, 2));
        }
    }
}
