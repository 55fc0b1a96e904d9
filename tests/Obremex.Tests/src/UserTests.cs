/*
 * Checks the user business layer against the shared database of the db collection. It covers
 * registration with its per-address limit and refusals, login and login-time queries, and the
 * default department taken from a setting. It also covers updating a user, rights reached through
 * role maps, and score debits. The database keeps its rows across tests, so each test uses its own
 * login-name prefix and addresses to stay clear of other tests' users and the per-address count.
 */
using System.Linq;
using Obremex.CommonLib.App.Cryptography;
using Obremex.Framework.BLL;
using Xunit;
using M = Obremex.Framework.Model;

namespace Obremex.Tests
{
    /// <summary>Users, roles and rights, score balances</summary>
    [Collection("db")]
    public class UserTests
    {
        [Fact]
        public void RegisterAndLogIn_WithPerIpLimit()
        {
            // Four registrations from one address succeed. The fifth is refused there but accepted
            // from another address, so the limit is four per address.
            for (int i = 1; i <= 4; i++)
                Assert.True(User.Register("e1-" + i + "@x", "nick", "secret", "10.1.1.1"));
            Assert.False(User.Register("e1-5@x", "nick", "secret", "10.1.1.1"));     // 注册太频繁了
            Assert.True(User.Register("e1-5@x", "nick", "secret", "10.1.1.2"));

            M.User u = User.Login("e1-1@x", "secret");
            Assert.NotNull(u);
            // The stored password is MD5.Encrypt of the plain text, which is what Login compares
            // against.
            Assert.Equal(MD5.Encrypt("secret"), u.Password);
            Assert.Equal("e1-1@x", u.EMail);
            System.DateTime login = User.getModelByLoginName("e1-1@x").LastLoginTime;
            Assert.True(login.Year > 2000);
            // Login sets LastLoginTime, so a window of a minute either side finds the user and a
            // window two days back finds none.
            Assert.Single(User.GetModels("e1-1@x", login.AddMinutes(-1), login.AddMinutes(1), null));
            Assert.Empty(User.GetModels("e1-1@x", login.AddDays(-2), login.AddDays(-1), null));
            Assert.Null(User.Login("e1-1@x", "wrong"));
            // A new user starts with a balance of 10, recorded as one Charge entry.
            Assert.Equal(10, User.GetScoreBalance(u.ID));
            var gift = Obremex.CRM.BLL.CRMScoreHistory.getModels(u.ID, null, null, "Charge").Single();
            Assert.Equal("新用户注册赠送10个", gift.Remark);
        }

        [Fact]
        public void Register_Refusals_AndDefaultGroup()
        {
            // The setting must exist before registration, and its value 7 becomes the new user's
            // DepartmentID.
            Assert.True(Setting.Insert(new M.Setting { Key = "User.Deafult.Group", Value = "7", ProductID = 0 }));
            M.User u = Seed.NewUser("e1-group@x");
            Assert.Equal(7, u.DepartmentID);
            Assert.False(User.Register("e1-group@x", "n", "p", "10.1.2.1"));   // taken
            // Braces in the login name and an empty nickname are each refused.
            Assert.False(User.Register("e1-{x}@x", "n", "p", "10.1.2.2"));
            Assert.False(User.Register("e1-e@x", "", "p", "10.1.2.3"));
            Assert.True(User.Register("e1-invite@x", "n", "p", "10.1.2.4", "0"));   // no inviter
            Assert.Equal("", User.GetLoginName(987654));
            Assert.Contains(User.GetModels(7), m => m.ID == u.ID);
        }

        [Fact]
        public void UpdateUserInfo_WithUnsetDates()
        {
            M.User u = Seed.NewUser("e1-info@x");                     // JoinDate, LeaveDate NULL
            u.Mobile = "13800000000";
            // The update must go through though both dates are null, and the new mobile number
            // reads back.
            Assert.True(User.UpdateUserInfo(u));
            Assert.Equal("13800000000", User.getModelByLoginName("e1-info@x").Mobile);
        }

        [Fact]
        public void HasRight_ThroughRolesAndRights()
        {
            M.User boss = Seed.NewUser("e2-boss@x"), clerk = Seed.NewUser("e2-clerk@x");
            // Right E2.01 reaches boss through the role and user maps, while E2.02 exists but no
            // role holds it.
            Assert.True(RightCode.Insert(new M.RightCode { Number = "E2.01", Name = "r", GroupNumber = "E2" }));
            Assert.True(RightCode.Insert(new M.RightCode { Number = "E2.02", Name = "unused", GroupNumber = "E2" }));
            Assert.True(Role.Insert(new M.Role { Name = "E2 role", GroupNumber = "E2" }));
            int rightId = RightCode.getModel("E2.01").ID, roleId = Role.GetRoles("E2").Single().ID;
            Assert.True(RoleRightMap.Insert(new M.RoleRightMap { RoleID = roleId, RightCodeID = rightId }));
            Assert.True(RoleUserMap.Insert(new M.RoleUserMap { RoleID = roleId, UserID = boss.ID }));

            Assert.True(User.HasRight(boss.ID, "E2.01"));
            Assert.False(User.HasRight(clerk.ID, "E2.01"));
            Assert.False(User.HasRight(boss.ID, "E2.02"));          // a right no role holds
            Assert.False(User.HasRight(boss.ID, "E2.none"));
            Assert.Equal(new[] { boss.ID }, User.GetUsersFromRightCode("E2.01").Select(m => m.ID));
            Assert.Empty(User.GetUsersFromRightCode("E2.02"));        // no roles: nobody, not everybody
            // The role's right codes come back each wrapped in single quotes.
            Assert.Equal("'E2.01'", RoleRightMap.getBelongRightCodes(roleId.ToString()));

            Assert.True(RoleUserMap.removeMap(boss.ID, roleId));
            Assert.False(User.HasRight(boss.ID, "E2.01"));
        }

        [Fact]
        public void ScoreDebit_RollsBackOnLowBalance()
        {
            M.User u = Seed.NewUser("e3@x");                            // 10 on registration
            // -11 is more than the 10 held, so nothing changes: the balance stays 10 and no
            // history row is written.
            Assert.False(User.TXBChange("E3.Consume", u.ID, -11, "买模板"));  // 账户余额不足
            Assert.Equal(10, User.GetScoreBalance(u.ID));
            Assert.Empty(Obremex.CRM.BLL.CRMScoreHistory.getModels(u.ID, null, null, "E3.Consume"));

            // 10 - 4 = 6, with one history row.
            Assert.True(User.TXBChange("E3.Consume", u.ID, -4, "买模板"));
            Assert.Equal(6, User.GetScoreBalance(u.ID));
            Assert.Single(Obremex.CRM.BLL.CRMScoreHistory.getModels(u.ID, null, null, "E3.Consume"));
        }

        [Fact]
        public void ScoreDebitsAtOnceNeverOverdraw()
        {
            M.User u = Seed.NewUser("e3-par@x");                        // 10 on registration
            int paid = 0;
            // Eight threads each try to take 4 from 10 at once. 10 goes to 6, then 2, and a third
            // debit would go below zero. So exactly two succeed, the balance ends at 2 and two
            // history rows exist, which needs the check and the debit to act as one step.
            var debits = Enumerable.Range(0, 8).Select(i => new System.Threading.Thread(() =>
            {
                if (User.TXBChange("E3.Par", u.ID, -4, "买模板")) System.Threading.Interlocked.Increment(ref paid);
            })).ToList();
            debits.ForEach(t => t.Start());
            debits.ForEach(t => t.Join());
            Assert.Equal(2, paid);
            Assert.Equal(2, User.GetScoreBalance(u.ID));
            Assert.Equal(2, Obremex.CRM.BLL.CRMScoreHistory.getModels(u.ID, null, null, "E3.Par").Count);
        }
    }
}
