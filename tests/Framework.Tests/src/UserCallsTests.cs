using System;
using System.Collections.Generic;
using Obremex.Framework.Cloud;
using Tests.Common;
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.Framework.WebServiceCaller;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The other account calls of User reach the service and give back its answers.
    /// </summary>
    [Collection("service")]
    public class UserCallsTests
    {
        private readonly ServiceFixture _env;

        public UserCallsTests(ServiceFixture env)
        {
            _env = env;
        }

        [Fact]
        public void AccountCallsReachTheService()
        {
            var user = User.Instance;
            string email = "c7." + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
            Assert.Equal("1", user.Reg(email, "old-pass", false));
            // Login takes the MD5.Encrypt of the password; a successful login answers with a
            // 36-character token.
            string token = user.Login(email, MD5.Encrypt("old-pass", ""), "PPD");
            Assert.Equal(36, token.Length);

            // "0" for a live token and "" for an empty one; after Logout the same call gives "1".
            Assert.Equal("0", user.Pump(token));
            Assert.Equal("", user.Pump(""));
            Assert.Equal("1", user.Feedback(token, "下载失败", "第3页的图片下载不了"));
            Assert.Equal("1", user.CheckFeedback(token, "下载失败"));
            Assert.Equal("0", user.CheckFeedback(token, "建议"));

            // The space, & and = in title and description must come back unchanged from QueryTask.
            Assert.Equal("1", user.SubmitTask(token, "Gather", "采集 相册", "a b&c=d"));
            // The same task a second time is answered "0".
            Assert.Equal("0", user.SubmitTask(token, "Gather", "采集 相册", "a b&c=d"));
            var task = JObject.Parse(user.QueryTask(token, "Gather", "0"));
            Assert.Equal("采集 相册", (string)task["Title"]);
            Assert.Equal("a b&c=d", (string)task["Description"]);

            Assert.Equal(12.5, (double)JObject.Parse(user.QueryBizCore(token, "Price", "Query", "sku-1"))["price"]);
            // An empty action gives an empty answer.
            Assert.Equal("", user.QueryBizCore(token, "Price", "", "sku-1"));

            // WSCall takes the raw query string, so the token is appended as it is.
            string rules = user.WSCall(false, "PPDownloader", "BizCode=GetLicensedRules&token=" + token + "&ProductCode=PPD&SerialNumber=Standard", "");
            Assert.Equal("Yupoo.Album", (string)JArray.Parse(rules)[0]["Number"]);
            Assert.Equal("1", user.SubmitBizData("Stat", "albums=3&photos=120"));

            var modules = user.GetProductModules("PPD");
            Assert.Equal("PPD.Standard", Assert.Single(modules).Number);

            // The new password holds an &. Afterwards the old hash gets "1" and the new one gets a
            // token.
            Assert.Equal("1", user.ModifyPassword(email, MD5.Encrypt("old-pass", ""), "new-pass&1", false));
            Assert.Equal("1", user.Login(email, MD5.Encrypt("old-pass", ""), "PPD"));
            string token2 = user.Login(email, MD5.Encrypt("new-pass&1", ""), "PPD");
            Assert.Equal(36, token2.Length);

            Assert.Equal("1", user.Logout(token2));
            Assert.Equal("1", user.Pump(token2));
        }
        [Fact]
        public void TheFirstHostThatAnswersIsTaken()
        {
            // A free port that nothing listens on, placed first so the check has to pass over it.
            string dead = "127.0.0.1:" + TestEnv.FreePort();
            // currentHost is static; restoring it keeps the fixture's host for the other tests.
            string saved = User.currentHost;
            try
            {
                var user = new User();
                user.listHost.AddRange(new[] { dead, _env.Service.Host });
                Assert.True(user.CheckUsableLine());
                Assert.Equal(_env.Service.Host, User.currentHost);
            }
            finally
            {
                User.currentHost = saved;
            }

            var cloud = new CloudManager();
            cloud.initServer(new List<string> { dead, _env.Service.Host });
            // CloudManager with the same list also reaches the live host; "Video" has no licensed
            // rules, hence "[]".
            Assert.Equal("[]", cloud.WSGetData("PPDownloader", "GetLicensedRules", "SerialNumber=Video"));
        }
    }
}
