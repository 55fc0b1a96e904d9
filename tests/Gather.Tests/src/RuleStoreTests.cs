using System.Collections.Generic;
using System.Linq;
using Obremex.Gather.BLL;
using Xunit;
using M = Obremex.Gather.Model;

namespace Gather.Tests
{
    /// <summary>The rule store.</summary>
    [Collection("db")]
    public class RuleStoreTests
    {
        [Fact]
        public void MatchFindsTheRuleOfAUrlAndLoadsItsParts()
        {
            string url;
            string number = ShoeRule.Store(out url);

            // The start URL with a query string must still match; true loads the rule's parts.
            var rule = Rule.Match(url + "?page=2", true);

            Assert.Equal(number, rule.Number);
            // Sorted by Order, not insertion: verify 0, items 1, total 2, title 3, price 4, photo
            // 5, first 6.
            Assert.Equal(new[] { "verify", "items", "total", "title", "price", "photo", "first" }, rule.cacheListRegexPattern.Select(p => p.Number));
            // The DataGroup subset keeps the same order.
            Assert.Equal(new[] { "items", "total", "first" }, rule.cacheListRegexPatternDataGroup.Select(p => p.Number));
            Assert.Equal(new[] { "title", "price", "photo" }, rule.cacheListRegexPatternDetachValue.Select(p => p.Number));
            Assert.Equal(url + "?page={0}", rule.cacheLoopPage.UrlFormat);
            Assert.Equal("lang=zh", rule.getRequestHeaderFromCache().Cookie);
            Assert.Equal("http://shop.test{0}", rule.getBranchPageFromCache("detail").UrlFormat);
            Assert.Equal("List", rule.cacheListScript.Single().BizCode);
            // LoadCache gives back the rule that Match found.
            Assert.Equal(rule.ID, Rule.LoadCache(number).ID);
        }

        [Fact]
        public void MatchWithoutCacheAndWithoutAMatchingRule()
        {
            string url;
            ShoeRule.Store(out url);

            // Without the cache flag the parts are not loaded, so the pattern list stays empty.
            Assert.Empty(Rule.Match(url, false).cacheListRegexPattern);
            // A URL that no rule matches gives null.
            Assert.Null(Rule.Match("http://elsewhere.test/list/shoes"));
        }

        [Fact]
        public void RuleReadBackSavesAgain()
        {
            string url;
            Assert.True(Rule.Save(Rule.GetModel(ShoeRule.Store(out url))));    // LastVerifyTime NULL
        }

        [Fact]
        public void UnknownCategoryNumberListsNoRule()
        {
            string url;
            ShoeRule.Store(out url);
            Assert.Empty(Rule.getModels(new List<string> { "unknown" }));
        }

        [Fact]
        public void PatternDefaultValueStaysAsStored()
        {
            string url;
            int id = Rule.GetModel(ShoeRule.Store(out url)).ID;
            // A date-like default is stored and read back without reformatting.
            Assert.True(RegexPattern.Insert(new M.RegexPattern { RuleId = id, Number = "since", BizType = "DetachValue", Pattern = "x", DefaultValue = "1970/01/01" }));
            Assert.Equal("1970/01/01", RegexPattern.get_pattern_by_number(id, "since").DefaultValue);
        }

        [Fact]
        public void RuleEditsListingsAndFavourites()
        {
            string url;
            string number = ShoeRule.Store(out url);
            var rule = Rule.GetModel(number);

            rule.Keyword = "鞋";
            rule.MainPhotoUrl = "http://shop.test/logo.png";
            // Update4Desc and Update4Dev write different fields, so both are needed for these
            // checks.
            Assert.True(Rule.Update4Desc(rule));
            rule.IsInShop = 1;
            rule.ShowOrder = 0;
            Assert.True(Rule.Update4Dev(rule));

            var again = Rule.GetModel(number);
            Assert.Equal("http://shop.test/logo.png", again.MainPhotoUrl);
            Assert.Equal(1, again.IsInShop);
            // IsInShop = 1 puts the rule among the shop models.
            Assert.Contains(Rule.getShopModels(), r => r.Number == number);
            Assert.Contains(Rule.getOwner(0), r => r.Number == number);
            // The extra 'x' matches nothing, so only this rule comes back.
            Assert.Single(Rule.getModels4CategoryNumbers(number + ",'x'"));
            Assert.Equal("items", RegexPattern.get_pattern(number, "DataGroup").Number);

            Assert.True(UserFav.Insert(new M.UserFav { LoginName = "fan", BizCode = "Rule", Data1 = number }));
            Assert.Equal(number, UserFav.getModel("fan", number).Data1);
            // An unknown Data1 gives null.
            Assert.Null(UserFav.getModel("fan", number + "x"));
        }
    }
}
