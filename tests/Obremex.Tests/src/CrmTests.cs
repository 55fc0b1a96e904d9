using System;
using System.Data.SqlClient;
using System.Linq;
using Obremex.CommonLib.App.Cryptography;
using Obremex.CRM.BLL;
using Xunit;
using M = Obremex.CRM.Model;

namespace Obremex.Tests
{
    /// <summary>Licences, online sessions, feedback</summary>
    [Collection("db")]
    public class CrmTests
    {
        private readonly Db _db;
        public CrmTests(Db db) { _db = db; }

        /// <summary>
        /// The order number is code + daysLeft, so each call in a test reads back its own licence.
        /// The licence took effect yesterday and expires daysLeft days from now.
        /// </summary>
        private static M.CRMLicense Licence(int userId, int productId, string code, int daysLeft)
        {
            var l = new M.CRMLicense { UserId = userId, ProductId = productId, ProductCode = code, ModuleNumber = "M1",
                SerialNumber = "S1", EffectDate = DateTime.Now.AddDays(-1), ExpireDate = DateTime.Now.AddDays(daysLeft),
                OrderFrom = "test", OrderNumber = code + daysLeft, Remark = "" };
            Assert.True(CRMLicense.Insert(l));
            return CRMLicense.getLicense(l.OrderNumber);
        }

        [Fact]
        public void LicenceLookupAndExtension()
        {
            var u = Seed.NewUser("e4@x");
            M.CRMLicense a = Licence(u.ID, 1, "E4P", 10), b = Licence(u.ID, 1, "E4P.Pro", 20);
            Licence(u.ID, 1, "E4Q", 30);
            // Lookup by "E4P" also returns E4P.Pro but not E4Q.
            Assert.Equal(new[] { a.ID, b.ID }, CRMLicense.getLicense(u.ID, "E4P").Select(l => l.ID).OrderBy(i => i));
            Assert.True(CRMLicense.hasLicense(u.ID, 1, 0));

            Assert.True(CRMLicense.AddTime(a.ID, 5, "续期"));
            M.CRMLicense a2 = CRMLicense.GetModel(a.ID);
            // AddTime extends by whole days and ends on 23:59:59 of the last day: an expiry 10
            // days out becomes its date + 5 days at 23:59:59.
            Assert.Equal(a.ExpireDate.Date.AddDays(5).AddHours(23).AddMinutes(59).AddSeconds(59), a2.ExpireDate);
            Assert.Equal("续期", a2.Remark);

            Assert.True(CRMLicense.AddTime(u.ID, "E4P", 3, "批量"));     // each licence by its own date
            // The second extension starts from the first extension's new date.
            Assert.Equal(a2.ExpireDate.Date.AddDays(3), CRMLicense.GetModel(a.ID).ExpireDate.Date);
            Assert.Equal(b.ExpireDate.Date.AddDays(3), CRMLicense.GetModel(b.ID).ExpireDate.Date);

            Assert.True(CRMLicense.Disable(a.ID, true));
            // A disabled licence drops out of the lookup.
            Assert.DoesNotContain(CRMLicense.getLicense(u.ID, "E4P"), l => l.ID == a.ID);
            // A wrong password gives an empty list rather than an error.
            Assert.Empty(CRMLicense.getLicenseByLoginName("e4@x", MD5.Encrypt("wrong")));
        }

        [Fact]
        public void LicenceList_TakesMaxCount()
        {
            var u = Seed.NewUser("e4l@x");
            Licence(u.ID, 1, "E4L", 10);
            Licence(u.ID, 1, "E4L", 20);
            // Two licences come from "test", but a maximum count of 1 returns only one.
            Assert.Single(CRMLicense.getLicense("test", null, null, 1));
        }

        [Fact]
        public void AdminSearch_WithCategory()
        {
            M.CRMLicense a = Licence(Seed.NewUser("e4c@x").ID, 1, "E4C", 10);
            // With an empty first argument, the order number alone finds the licence.
            Assert.Equal(a.ID, CRMLicense.getLicense("", null, null, 0, a.OrderNumber, null).Single().ID);
        }

        [Fact]
        public void SoftDogs_ByOrderNumber()
        {
            foreach (string n in new[] { "E4D-1", "E4D-2" })
                Assert.True(CRMSoftDog.Insert(new M.CRMSoftDog { ProductCode = "E4D", HardwareId = "HW", MachineCode = "MC", OrderNumber = n,
                    PostTime = DateTime.Now.AddDays(n == "E4D-1" ? -1 : 0) }));
            // Both dogs match product, hardware and machine, so only the order number filters
            // them.
            Assert.Equal(new[] { "E4D-1" }, CRMSoftDog.getModels(10, "E4D", "HW", "MC", "E4D-1").Select(d => d.OrderNumber));
            Assert.Equal("E4D-1", CRMSoftDog.getModel(10, "E4D", "HW", "MC", "E4D-1").OrderNumber);
        }

        [Fact]
        public void BindLicense_RefusesWhileNoKeyExists()
        {
            var u = Seed.NewUser("e4b@x");
            Assert.True(Obremex.Sale.BLL.Product.Insert(new Obremex.Sale.Model.Product { Name = "p", Number = "E4B" }));
            int productId = Obremex.Sale.BLL.Product.getModel("E4B").ID;
            Licence(u.ID, productId, "E4B", 30);
            string pwd = MD5.Encrypt("pw");

            // A bad password, an unknown product and a serial that does not match all return "".
            Assert.Equal("", CRMLicense.bindLicense("e4b@x", MD5.Encrypt("bad"), "t", "c", "MC", productId, "ip", "1", ""));
            Assert.Equal("", CRMLicense.bindLicense("e4b@x", pwd, "t", "c", "MC", 99999, "ip", "1", ""));
            Assert.Equal("", CRMLicense.bindLicense("e4b@x", pwd, "t", "c", "MC", productId, "ip", "1", "other-serial"));
            // a usable licence: the code would be signed with the product key, which the build does not hold
            Assert.ThrowsAny<Exception>(() => CRMLicense.bindLicense("e4b@x", pwd, "t", "c", "MC", productId, "ip", "1", ""));
            // Neither the refused binds nor the failed one leave a bind log.
            Assert.Empty(CRMLicenseBindLog.getBindedLog("e4b@x"));
        }

        [Fact]
        public void TXBConsume_BuysALicenceWithScore_OrNothing()
        {
            var u = Seed.NewUser("e4t@x");                                  // 10 on registration
            Func<string, M.CRMLicense> order = n => new M.CRMLicense { UserId = u.ID, ProductCode = "E4T", OrderFrom = "TXB",
                OrderNumber = n, EffectDate = DateTime.Now, ExpireDate = DateTime.Now.AddYears(1) };
            string msg;
            // 20 is more than the 10 held, so the purchase is refused with this message.
            Assert.False(CRMLicense.TXBConsume(order("E4T-1"), 20m, out msg));
            Assert.Equal("账户余额不足", msg);
            Assert.Null(CRMLicense.getLicense("E4T-1"));                   // the licence insert rolled back too
            Assert.Equal(10, Obremex.Framework.BLL.User.GetScoreBalance(u.ID));

            Assert.True(CRMLicense.TXBConsume(order("E4T-2"), 4m, out msg));
            // 10 − 4 = 6 remain after the purchase.
            Assert.Equal(6, Obremex.Framework.BLL.User.GetScoreBalance(u.ID));
            Assert.Equal(u.ID, CRMLicense.getLicense("E4T-2").UserId);
            // The debit is recorded as Consume, and its BizId is the new licence.
            M.CRMScoreHistory paid = CRMScoreHistory.getModels(u.ID, null, null, "Consume").Single();
            Assert.Equal(-4m, paid.Amount);
            Assert.Equal(CRMLicense.getLicense("E4T-2").ID, paid.BizId);
        }

        [Fact]
        public void Pump_OneZeroMinusOne()
        {
            var s = new M.CRMOnline { LoginName = "e5@x", LoginTime = DateTime.Now, LastActiveTime = DateTime.Now.AddHours(-1),
                Token = Guid.NewGuid().ToString(), ProductCode = "E5" };
            Assert.True(CRMOnline.Insert(s));
            // Pump returns 1 for an unknown token, 0 for a refreshed session and −1 when the
            // update fails.
            Assert.Equal(1, CRMOnline.Pump("no-such-token"));
            Assert.Equal(0, CRMOnline.Pump(s.Token));
            Assert.True(CRMOnline.GetModel(s.Token).LastActiveTime > DateTime.Now.AddMinutes(-1));

            // another session holds the row being written: the heartbeat's update fails
            using (var conn = new SqlConnection(_db.Server.ConnectionString))
            {
                conn.Open();
                // The open transaction keeps its lock on the row until the Rollback below.
                SqlTransaction tran = conn.BeginTransaction();
                new SqlCommand("Update CRMOnline Set ActiveCount=1 Where Token='" + s.Token + "'", conn, tran).ExecuteNonQuery();
                Assert.Equal(-1, CRMOnline.Pump(s.Token));
                tran.Rollback();
            }
            s.LastActiveTime = DateTime.Now.AddDays(-3);
            Assert.True(CRMOnline.BatchUpdate(new System.Collections.Generic.List<M.CRMOnline> { s }));
            // The times are compared to the second, because SQL Server datetime drops finer
            // precision.
            Assert.Equal(s.LastActiveTime.ToString("s"), CRMOnline.GetModel(s.Token).LastActiveTime.ToString("s"));
            var other = new M.CRMOnline { LoginName = "e5@x", LoginTime = DateTime.Now, LastActiveTime = s.LastActiveTime,
                Token = Guid.NewGuid().ToString(), ProductCode = "E5-other" };
            Assert.True(CRMOnline.Insert(other));
            Assert.True(CRMOnline.ClearDeadConnection("E5", 24, 30));      // idle for three days
            // The cleared session is unknown again.
            Assert.Equal(1, CRMOnline.Pump(s.Token));
            Assert.Equal(0, CRMOnline.Pump(other.Token));                  // another product's session stays
        }

        [Fact]
        public void FeedbackStates()
        {
            // All three entries start as pending, with AllowShow 0.
            foreach (string body in new[] { "E6 好用", "E6 慢", "E6 广告" })
                Assert.True(CRMFeedback.AddFeedback(new M.CRMFeedback { MainBody = body, PostUserId = 6, PostUserLoginName = "e6@x",
                    PostTime = DateTime.Now, AllowShow = 0, Tag = "E6" }));
            M.CRMFeedback good = CRMFeedback.GetModel("E6 好用"), slow = CRMFeedback.GetModel("E6 慢"), ad = CRMFeedback.GetModel("E6 广告");
            Assert.True(CRMFeedback.PassFeedback(good));
            Assert.True(CRMFeedback.RefuseShare(ad.ID));
            slow.Reply = "已优化"; slow.ReplyUserId = 1; slow.ReplyTime = DateTime.Now;
            Assert.True(CRMFeedback.ReplyFeedback(slow));

            // Only the passed entry is listed as shown, and the refused one appears in neither
            // list.
            Assert.Equal(new[] { good.ID }, CRMFeedback.GetModels(10, "", "E6", true).Select(f => f.ID));
            Assert.Equal(new[] { slow.ID }, CRMFeedback.GetModels(10, "", "E6", false).Select(f => f.ID));   // pending, not refused
            // Refusing marks the entry with AllowShow −1.
            Assert.Equal(-1, CRMFeedback.GetModel(ad.ID).AllowShow);
            Assert.Equal(new[] { slow.ID }, CRMFeedback.GetModels(10, "", "E6", HasReply: true).Select(f => f.ID));
            // Of the three, only the reply filled in counts as replied.
            Assert.Equal(2, CRMFeedback.GetModels(10, "", "E6", HasReply: false).Count);
            Assert.Equal(new[] { slow.ID }, CRMFeedback.GetModels(10, "", "E6", Like: "优化").Select(f => f.ID));
            Assert.Equal(good.ID, CRMFeedback.GetModel(6, "E6", DateTime.Today).ID);
        }
    }
}
