using System;
using System.Linq;
using Obremex.Framework.BLL;
using Xunit;
using M = Obremex.Framework.Model;

namespace Obremex.Tests
{
    /// <summary>Rules the calls rest on: menus by right, transactions spanning several tables</summary>
    [Collection("db")]
    public class RuleTests
    {
        /// <summary>
        /// All menus belong to product 77.
        /// </summary>
        private static void AddMenu(string name, int parent, int level, int order, string right, int isShow = 1)
        {
            Assert.True(Menu.Insert(new M.Menu { Name = name, ProductID = 77, ParentID = parent, Level = level, Order = order,
                RightCode = right, IsShow = isShow, Group = "", URL = "/" + name }));
        }

        [Fact]
        public void Menus_PublicAndByRight()
        {
            // RightCode "0" marks a menu that needs no right.
            AddMenu("首页", 0, 1, 2, "0");
            AddMenu("帮助", 0, 1, 1, "0");
            AddMenu("隐藏", 0, 1, 0, "0", isShow: 0);
            AddMenu("管理", 0, 1, 3, "E2M.Admin");
            // Public menus are sorted by Order, and the hidden one and the one that needs a right
            // are left out.
            Assert.Equal(new[] { "帮助", "首页" }, Menu.queryPublicMenu(77).Select(m => m.Name));
            // getFirstRootMenu ignores IsShow, so the hidden menu with Order 0 comes first.
            Assert.Equal("隐藏", Menu.getFirstRootMenu(77).Name);

            M.User admin = Seed.NewUser("e2m-admin@x"), guest = Seed.NewUser("e2m-guest@x");
            Assert.True(RightCode.Insert(new M.RightCode { Number = "E2M.Admin", Name = "管理" }));
            Assert.True(Role.Insert(new M.Role { Name = "E2M", GroupNumber = "E2M" }));
            int roleId = Role.GetRoles("E2M").Single().ID;
            Assert.True(RoleRightMap.Insert(new M.RoleRightMap { RoleID = roleId, RightCodeID = RightCode.getModel("E2M.Admin").ID }));
            Assert.True(RoleUserMap.Insert(new M.RoleUserMap { RoleID = roleId, UserID = admin.ID }));
            // The admin reaches the menu through role and right, and the public menus are not part
            // of queryMenu.
            Assert.Equal(new[] { "管理" }, Menu.queryMenu(77, admin.ID).Select(m => m.Name));
            Assert.Empty(Menu.queryMenu(77, guest.ID));                  // no roles: no menus
        }

        [Fact]
        public void Charge_OrderAndCategoryRules()
        {
            M.User u = Seed.NewUser("e3c@x");
            Assert.True(Obremex.Sale.BLL.Order.Insert(new Obremex.Sale.Model.Order { Number = "E3C-1", OrderTime = DateTime.Now, Status = "已付款" }));
            int orderId = Obremex.Sale.BLL.Order.getModel("E3C-1").ID;

            Assert.False(User.ChargeScoreBalance(987654, u.ID, 50m));      // no such order: the credit rolls back
            // A seeded user starts with 10 points.
            Assert.Equal(10, User.GetScoreBalance(u.ID));
            Assert.True(User.ChargeScoreBalance(orderId, u.ID, 50m));
            Assert.Equal(60, User.GetScoreBalance(u.ID));
            // Crediting against an order also moves the order's status on.
            Assert.Equal("已发货", Obremex.Sale.BLL.Order.GetModel(orderId).Status);

            Assert.False(User.ChargeScoreBalance("E3C.Gift", 1, u.ID, 5m));   // no TXB.Change category for it
            // In the description, {0} is the amount, {1} the balance before and {2} the balance
            // after.
            Assert.True(Category.Insert(new M.Category { BizCode = "TXB.Change", Number = "E3C.Gift", Name = "赠送", Description = "赠送{0}个，之前{1}个，之后{2}个" }));
            Assert.True(User.ChargeScoreBalance("E3C.Gift", 1, u.ID, 5m));
            // 5 added to 60 gives 65.
            Assert.Equal("赠送5个，之前60个，之后65个", Obremex.CRM.BLL.CRMScoreHistory.getModels(u.ID, null, null, "E3C.Gift").Single().Remark);

            string msg;
            Assert.True(Obremex.CRM.BLL.CRMAccount.Insert(new Obremex.CRM.Model.CRMAccount { LoginName = "e3c@x" }));
            Assert.True(Obremex.CRM.BLL.CRMAccount.AgentRebate(u.ID, 12.5m, "O1", out msg));
            Assert.True(Obremex.CRM.BLL.CRMAccount.AgentRebate(u.ID, 7.5m, "O2", out msg));
            // The rebates add up to 12.5 + 7.5 = 20, both in the balance and in the rebate total.
            Assert.Equal(20m, Obremex.CRM.BLL.CRMAccount.GetBalance("e3c@x"));
            Assert.Equal(20m, Obremex.CRM.BLL.CRMMoneyHistory.GetRebate(u.ID));

            foreach (decimal amount in new[] { 30m, 20m })
                Assert.True(Obremex.CRM.BLL.CRMTradeOrder.Recharge(new Obremex.CRM.Model.CRMTradeOrder { LoginName = "e3c@x",
                    BizTime = DateTime.Now, OpTime = DateTime.Now, BizAmount = amount, SettleAmount = amount, Status = "ok" }));
            // The recharges add up to 30 + 20 = 50.
            Assert.Equal(50m, User.GetAccountBalance(u.ID));
            Assert.Equal(2, Obremex.CRM.BLL.CRMTradeOrder.getTradeOrderByLoginName("e3c@x").Count);
        }
    }
}
