using System;
using System.Linq;
using Obremex.Sale.BLL;
using Xunit;
using M = Obremex.Sale.Model;

namespace Obremex.Tests
{
    /// <summary>Catalogue, price rules and orders</summary>
    [Collection("db")]
    public class SaleTests
    {
        [Fact]
        public void PriceRulesAndOrders()
        {
            // No rule is created for a product and serial until a Base rule exists for them, so
            // this returns null.
            Assert.Null(PriceSetting.RequestCallbackModel("E7", "Std", "Y", 1, 1, 1, 99m));      // no base rule
            Assert.True(PriceSetting.Insert(new M.PriceSetting { Name = "基础版", ProductNumber = "E7", SerialNumber = "Std",
                PeriodNumber = "Y", PeriodCount = 1, OnlineCount = 1, BindCount = 1, Price = 100m, Usage = "Base" }));

            // A combination with no rule yet gets one made on request: Usage "Callback", Order 99,
            // the price asked and a name starting 自动创建.
            M.PriceSetting cb = PriceSetting.RequestCallbackModel("E7", "Std", "Y", 2, 3, 4, 260m);
            Assert.True(cb.ID > 0);
            Assert.Equal("Callback", cb.Usage);
            Assert.Equal(99, cb.Order);
            Assert.Equal(260m, cb.Price);
            Assert.StartsWith("自动创建", cb.Name);
            // The match is on product, serial, period and the three counts, so a different price
            // still returns the rule made above.
            Assert.Equal(cb.ID, PriceSetting.RequestCallbackModel("E7", "Std", "Y", 2, 3, 4, 1m).ID);    // found, not created again
            Assert.Equal(2, PriceSetting.getModels("E7").Count);
            Assert.Equal("Base", PriceSetting.getBasicModel("E7", "Std").Usage);

            // E7-001 asks for an invoice and E7-002 does not; both point at the callback rule.
            foreach (string n in new[] { "E7-001", "E7-002" })
                Assert.True(Order.Insert(new M.Order { Number = n, OrderTime = DateTime.Now, LoginName = "e7@x", PriceSettingId = cb.ID,
                    Amount = 260m, IsNeedInvoice = n.EndsWith("1") ? 1 : 0, Status = "新订单" }));
            Assert.True(Order.setStatus("E7-002", "已付款"));
            Assert.Equal("已付款", Order.getModel("E7-002").Status);
            // "e7" finds orders of "e7@x", so the login name matches in part. E7-002 drops out
            // because its status is now 已付款.
            Assert.Equal(new[] { "E7-001" }, Order.getModels("E7", "e7", "新订单", DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), "E7").Select(o => o.Number));
            // The same query must give the same answer when the thread writes dates day first, so
            // the time bounds cannot depend on the thread culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // dates written day first
            try
            {
                Assert.Equal(new[] { "E7-001" }, Order.getModels("E7", "e7", "新订单", DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), "E7").Select(o => o.Number));
            }
            finally
            {
                // Restored in finally so a failed assert does not leave later tests in the
                // collection running under de-DE.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // Null bounds put no limit on time. isNeedInvoice false keeps only E7-002, the order
            // with IsNeedInvoice 0.
            Assert.Single(Order.getModels("E7", "e7@x", "已付款", null, null, isNeedInvoice: false));
            Assert.Empty(Order.getModels("E7", "e7", "新订单", null, null, "E7-none"));    // a product without price rules
        }

        [Fact]
        public void Catalogue_LooksUpByNumber()
        {
            Assert.True(Product.Insert(new M.Product { Name = "E7 产品", Number = "E7C" }));
            int pid = Product.getModel("E7C").ID;
            Assert.True(Serial.Insert(new M.Serial { Name = "标准", Number = "Std", ProductId = pid }));
            Assert.True(Period.Insert(new M.Period { Name = "年", Number = "Y", ProductId = pid }));
            int sid = Serial.getIdByNumber(pid, "Std");
            Assert.True(Module.Insert(new M.Module { Name = "导出", Number = "Exp", SerialId = sid }));

            Assert.Equal(sid, Serial.getModel("E7C", "Std").ID);
            // A number that is not found gives -1, not 0 and not an exception.
            Assert.Equal(-1, Serial.getIdByNumber(pid, "none"));
            Assert.True(Period.getIdByNumber(pid, "Y") > 0);
            Assert.Equal("导出", Module.getModelsBySerialId(sid).Single().Name);
            Assert.Equal(-1, Module.getIdByNumber(sid, "none"));

            Assert.True(ProductGroup.Insert(new M.ProductGroup { Name = "E7 组" }));
            // Insert gives back only a flag, so the new group is found again by its name.
            int gid = ProductGroup.GetAll().Single(g => g.Name == "E7 组").ID;
            Assert.True(ProductGroupMap.Insert(new M.ProductGroupMap { GroupId = gid, ProductId = pid }));
            Assert.Equal("E7C", ProductGroupMap.getProducts(gid).Single().Number);
        }
    }
}
