using System;
using System.Linq;
using Obremex.Gather.BLL;
using Xunit;
using M = Obremex.Gather.Model;
using Users = Obremex.Framework.BLL.User;

namespace Gather.Tests
{
    /// <summary>Download requests paid with points.</summary>
    [Collection("db")]
    public class UserRequestTests
    {
        /// <summary>
        /// Price is per item and PrePayCount is how many items are paid up front, so saving debits
        /// Price × PrePayCount points.
        /// </summary>
        private static M.UserRequest Paid(int user, string url, int price, int count)
        {
            return new M.UserRequest { StartUrl = url, Price = price, PrePayCount = count, Priority = 1, PostUserId = user, ValuationUnit = "Item", RecvEMail = "", Remark = "" };
        }

        [Fact]
        public void PaidRequestIsDebitedTakenByTheRobotAndRefundedOnFinish()
        {
            int user = GatherDb.NewUser(100);
            string url;
            string number = ShoeRule.Store(out url);

            // The 100 points cover 2 × 50 exactly, so the save succeeds and the balance drops to
            // 0.
            Assert.True(UserRequest.SaveUserRequest(Paid(user, url, 2, 50)));
            Assert.Equal(0, Users.GetScoreBalance(user));
            M.UserRequest mine = UserRequest.getOwner(user).Single();
            Assert.Equal("Submit", mine.Status);

            Assert.True(UserRequest.MatchRule(mine.ID));
            // The robot takes the request only after a rule has matched it, and taking it moves
            // its status to Confirm.
            M.UserRequest taken = UserRequest.RobotDeal();
            Assert.Equal(mine.ID, taken.ID);
            Assert.Equal(Rule.GetModel(number).ID, taken.MatchedRuleId);
            Assert.Equal("Confirm", UserRequest.GetModel(mine.ID).Status);

            // Finishing with 30 items charges 30 × 2 = 60 of the 100 paid and returns the other
            // 40.
            Assert.True(UserRequest.DoFinished(mine.ID, 30));
            Assert.Equal(40, Users.GetScoreBalance(user));
            Assert.Equal("Finished", UserRequest.GetModel(mine.ID).Status);
            // A second finish returns nothing more, even with 0 items, so a request is refunded
            // once.
            Assert.True(UserRequest.DoFinished(mine.ID, 0));
            Assert.Equal(40, Users.GetScoreBalance(user));

            var history = Obremex.CRM.BLL.CRMScoreHistory.getModels(user, null, null, null);
            // The request leaves exactly one debit and one refund in the score history, in insert
            // order.
            Assert.Equal(new[] { -100m, 40m }, history.Where(h => h.BizId == mine.ID).OrderBy(h => h.ID).Select(h => h.Amount));
        }

        [Fact]
        public void DebitIsRefusedOnALowBalanceAndNothingStays()
        {
            int user = GatherDb.NewUser(10);

            // Ten points cannot cover 2 × 50, so the save fails and leaves neither a debit nor a
            // request.
            Assert.False(UserRequest.SaveUserRequest(Paid(user, "http://shop.test/x", 2, 50)));
            Assert.Equal(10, Users.GetScoreBalance(user));
            Assert.Empty(UserRequest.getOwner(user));
        }

        [Fact]
        public void TestRequestIsRejectedResetAndCancelled()
        {
            int user = GatherDb.NewUser(0);
            string url;
            var rule = Rule.GetModel(ShoeRule.Store(out url));

            Assert.True(UserRequest.CreateTestRequest(rule, user));
            M.UserRequest test = UserRequest.getOwner(user).Single();
            // A test request always gets these fixed values and takes the rule's start URL and ID.
            Assert.Equal(new object[] { "Test", 9999999, 4, url, rule.ID }, new object[] { test.ValuationUnit, test.PrePayCount, test.Priority, test.StartUrl, test.MatchedRuleId });

            Assert.True(UserRequest.DoReject(test.ID, "规则失效"));
            // A rejected request is listed under New, with the rejection text as its LastMessage.
            Assert.Equal("规则失效", UserRequest.getModels(new System.Collections.Generic.List<UserRequestStatus> { UserRequestStatus.New }, test.ID, user).Single().LastMessage);
            Assert.True(UserRequest.Reset(test.ID));
            Assert.Equal("Submit", UserRequest.GetModel(test.ID).Status);

            Assert.True(ResultCache.Insert(new M.ResultCache { RequestId = test.ID, RequestUrl = url, RecordCount = 3, DownloadUrl = "http://files.test/r.zip", FinishedTime = DateTime.Now }));
            Assert.True(UserRequest.DoCancel(test.ID));
            Assert.Equal("Cancel", UserRequest.GetModel(test.ID).Status);
            // Cancelling also removes the results cached for the request.
            Assert.Empty(ResultCache.getModels(test.ID));
        }
    }
}
