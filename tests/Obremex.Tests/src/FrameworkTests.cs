using System;
using System.Linq;
using Obremex.Framework.BLL;
using Xunit;
using M = Obremex.Framework.Model;

namespace Obremex.Tests
{
    /// <summary>Category tree, departments, settings, attachments, Sys; tasks; OEM, SCM, script modules</summary>
    [Collection("db")]
    public class FrameworkTests
    {
        [Fact]
        public void CategoryTree()
        {
            // Numbers are dotted, and each segment is one level down.
            foreach (string n in new[] { "01", "01.01", "01.01.01", "01.02", "02" })
                Assert.True(Category.Insert(new M.Category { BizCode = "E8", Number = n, Name = "n" + n, Description = "d" + n }));
            // Only direct children are returned, so 01.01.01 is left out.
            Assert.Equal(new[] { "01.01", "01.02" }, Category.getChildren("E8", "01").Select(c => c.Number));
            Assert.Equal(new[] { "01.01", "01.02", "01.01.01" }, Category.getModels("E8", "01").Select(c => c.Number));    // by level
            Assert.Equal(new[] { "01", "02" }, Category.query4RootModels("E8").Select(c => c.Number));
            // The level is the number of segments: "01.01.01" has 3.
            Assert.Equal(3, Category.getModel("E8", "01.01.01").Level);
            Assert.True(Category.hasChild("E8", "01"));
            Assert.False(Category.hasChild("E8", "02"));
            Assert.Equal("d01.02", Category.getValue("E8", "01.02"));
            // An unknown number gives "", not null.
            Assert.Equal("", Category.getValue("E8", "09"));
            Assert.Equal("01.01", Category.getFirstParent("E8", "01.01.01").Number);
            // Returns as text the IDs below 01.01, which here is only 01.01.01.
            Assert.Equal(Category.getChildren("E8", "01.01").Single().ID.ToString(), Category.getIDsByTypeAndNumber("E8", "01.01"));

            // Departments are categories under BizCode Common.Department.
            Assert.True(Category.Insert(new M.Category { BizCode = "Common.Department", Number = "E8", Name = "销售部" }));
            Assert.True(Category.Insert(new M.Category { BizCode = "Common.Department", Number = "E8.1", Name = "华东" }));
            Assert.True(Department.hasChild("E8"));
            // Level 2 takes the department numbered one segment below E8.
            Assert.Equal("华东", Department.GetDepartments("E8", 2).Single().Name);
        }

        [Fact]
        public void SettingsAttachmentsAndSys()
        {
            Assert.True(Setting.Insert(new M.Setting { ProductID = 8, Key = "E8.Key", Value = "a" }));
            Assert.True(Setting.setValue(8, "E8.Key", "b"));
            Assert.Equal("b", Setting.getValue(8, "E8.Key"));
            // Settings belong to a product, so another product gets "".
            Assert.Equal("", Setting.getValue(9, "E8.Key"));

            Assert.True(ExpandSetting.Insert(new M.ExpandSetting { AttributeKey = "E8.Color", BizID = 3, Value = "red" }));
            Assert.True(ExpandSetting.hasRecord("E8.Color", 3));
            Assert.Equal("red", ExpandSetting.getValue("E8.Color", 3));
            // 5000000000 is beyond the int range, so the size has to round-trip as a long.
            Assert.True(Attach.Insert(new M.Attach { BizCode = "E8", BizId = 4, Filepath = "a.png", FileSize = 5000000000L, Name = "a" }));
            Assert.Equal(5000000000L, Attach.getModels("E8", 4).Single().FileSize);

            Assert.True(Obremex.Sys.BLL.Dictionary.Insert(new Obremex.Sys.Model.Dictionary { BizCode = "E8", Name = "是", Value = "1" }));
            Assert.Equal("是", Obremex.Sys.BLL.Dictionary.GetModels("E8").Single().Name);
            Assert.True(Obremex.Sys.BLL.ExpandAttribute.Insert(new Obremex.Sys.Model.ExpandAttribute { BizCode = "E8", Key = "k", ShowName = "颜色" }));
            Assert.Equal("颜色", Obremex.Sys.BLL.ExpandAttribute.getModel("E8", "k").ShowName);
            Assert.True(Orgnazition.Insert(new M.Orgnazition { Name = "E8 机构", DomainName = "e8.example", HomePage = "http://e8" }));
            Assert.Equal("E8 机构", Orgnazition.getOwnerName("e8.example"));
            // An unknown domain gives "", not null.
            Assert.Equal("", Orgnazition.getOwnerHomePage("nobody.example"));
        }

        [Fact]
        public void SetValue_CreatesAMissingSetting()
        {
            Assert.True(Setting.setValue(8, "E8.New", "x"));
            Assert.Equal("x", Setting.getValue(8, "E8.New"));
        }

        [Fact]
        public void HasRecord_OfALeaf()
        {
            Assert.True(Category.Insert(new M.Category { BizCode = "E8.Leaf", Number = "01", Name = "n" }));
            Assert.True(Category.hasRecord("E8.Leaf", "01"));
            Assert.False(Category.hasRecord("E8.Leaf", "02"));
        }

        [Fact]
        public void Tasks_DeDuplicated()
        {
            DateTime t = DateTime.Now;
            var task = new Obremex.Task.Model.TMTask { Type = "E9", Title = "采集", PosterId = 9, PostTime = t, Status = "New" };
            Assert.True(Obremex.Task.BLL.TMTask.NewTask(task));
            task.PostTime = t.AddSeconds(3);
            Assert.False(Obremex.Task.BLL.TMTask.NewTask(task));          // same type, title and poster within 5 s
            task.PostTime = t.AddSeconds(-60);
            // 60 s earlier is outside the 5 s window, so this task is accepted.
            Assert.True(Obremex.Task.BLL.TMTask.NewTask(task));
            // The first New task of the type is the oldest, the one posted 60 s earlier.
            var first = Obremex.Task.BLL.TMTask.QueryFirstTask("E9", "New");
            Assert.Equal(t.AddSeconds(-60).ToString("s"), first.PostTime.ToString("s"));
            // A new task has no performer, so PerformerId is 0.
            Assert.Equal(0, first.PerformerId);

            Assert.True(Obremex.Task.BLL.TMEvent.Insert(new Obremex.Task.Model.TMEvent { TaskId = first.ID, PosterId = 9, PostTime = t, Description = "开始" }));
            Assert.Contains(Obremex.Task.BLL.TMEvent.GetAll(), e => e.TaskId == first.ID);
        }

        [Fact]
        public void OemProducts_Supply_ScriptModules()
        {
            foreach (int order in new[] { 1, 5 })
                Assert.True(ModuleScript.Insert(new M.ModuleScript { CategoryNumber = "E10", ModuleKey = "E10.Key", Caption = "v" + order, Order = order, SourceCode = "print(1)" }));
            Assert.Equal("v5", ModuleScript.getModel("E10.Key").Caption);           // the highest Order wins
            // Both modules stay stored; only getModel picks one.
            Assert.Equal(2, ModuleScript.getModels("E10").Count);

            Assert.True(OEMProduct.Insert(new M.OEMProduct { ProductName = "贴牌", ProductNumber = "E10P", SerialNumber = "A1", UserId = 10, ExpiredDate = DateTime.Now.AddYears(1) }));
            Assert.Equal("贴牌", OEMProduct.getModel("E10P", "A1").ProductName);
            // An unknown serial number gives null.
            Assert.Null(OEMProduct.getModel("E10P", "B2"));
            Assert.True(Obremex.OEM.BLL.Product.Insert(new Obremex.OEM.Model.Product { ProductName = "贴牌2", ProductNumber = "E10Q", SerialNumber = "A1", UserId = 11, ExpiredDate = DateTime.Now.AddYears(1) }));
            Assert.Equal("E10Q", Obremex.OEM.BLL.Product.getModels(11).Single().ProductNumber);

            foreach (string n in new[] { "E10.01", "E10.012" })
                Assert.True(Obremex.SCM.BLL.SCMMaterial.Insert(new Obremex.SCM.Model.SCMMaterial { Name = n, Number = n, CategoryID = 10, LaunchTime = DateTime.Now }));
            Assert.Equal("E10.01", Obremex.SCM.BLL.SCMMaterial.getModelByNumber("E10.01").Number);
            // getModelsByNumber matches by prefix, so "E10.012" is included, while
            // getModelByNumber needs the exact number.
            Assert.Equal(2, Obremex.SCM.BLL.SCMMaterial.getModelsByNumber("E10.01").Count);
            Assert.True(Obremex.SCM.BLL.SCMModule.Insert(new Obremex.SCM.Model.SCMModule { Name = "模块", Number = "E10.M", CategoryId = 10 }));
            Assert.Equal("模块", Obremex.SCM.BLL.SCMModule.getModel("E10.M").Name);
        }
    }
}
