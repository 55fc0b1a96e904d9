/*
 * Adds the user request lifecycle on top of the generated wrapper: a submit that charges the
 * poster's score balance, robot pickup that moves a Submit request to Confirm, rule matching on
 * the start URL, status-filtered listing, and finishing, cancelling, rejecting and resetting. In
 * the paths that move balance, SaveUserRequest and DoFinished with a count, one connection and
 * transaction are passed by reference through the request, user and score-history DAL calls, so
 * those writes commit or roll back together. Statuses are stored as the enum member names.
 */
using System;
using System.Collections.Generic;

using Obremex.Framework.Model;
using Obremex.CRM;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.App;
using Obremex.Gather.Model;
using System.Data.SqlClient;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// Values are persisted as their names via ToString, e.g. "Submit", and getModels puts those
    /// names into its status filter.
    /// </summary>
    public enum UserRequestStatus { New, Submit, Confirm, Finished, Over, Cancel };

    public class UserRequest : Dummy.UserRequest
    {
        public UserRequest()
        {

        }

        /// <summary>
        /// 创建测试申请
        /// </summary>
        public static bool CreateTestRequest(Model.Rule rule, int userId)
        {
            // The request starts at the rule's TestUrl, is already linked to that rule and has
            // Submit status, so it falls within the status RobotDeal filters for.
            Model.UserRequest request = new Model.UserRequest();
            request.RecvEMail = "";
            request.MatchedRuleId = rule.ID;
            request.SubmitTime = DateTime.Now;
            request.PostUserId = userId;

            //测试任务的定价有最大下载数是测试上限，其他参数为0
            request.PrePayCount = 9999999;
            request.Price = 0;
            request.Priority = 4;

            request.StartUrl = rule.TestUrl;
            request.Status = UserRequestStatus.Submit.ToString();
            request.ValuationUnit = "Test";
            request.Remark = "测试";

            DAL.UserRequest _dal = new DAL.UserRequest();

            // Uses New directly rather than SaveUserRequest, so no score balance is charged and no
            // history row is written for a test request.
            return _dal.New(request);
        }

        public static bool SaveUserRequest(Model.UserRequest model)
        {
            // con and tran start null and are handed by ref to each DAL call below, so the insert,
            // balance deduction and history row run on one connection and one transaction.
            bool ret = false;
            int id = 0;
            SqlTransaction tran = null;
            SqlConnection con = null;

            try
            {
                DAL.UserRequest _dal = new DAL.UserRequest();

                model.SubmitTime = DateTime.Now;
                model.Status = UserRequestStatus.Submit.ToString();

                // A result of -1 means the insert failed; any other id becomes the BizId of the
                // history row.
                id = _dal.NewWithTran(model, ref con, ref tran);
                if (id == -1)
                    throw new Exception("需求订单创建失败");

                // Cost is price times pre-paid count; for example, Price 2 and PrePayCount 100
                // give 200. With a balance of 150 the exception below rolls back the already
                // inserted request.
                decimal payment = model.Price * model.PrePayCount;
                User user = Framework.BLL.Dummy.User.GetModel(model.PostUserId);
                if (user.ScoreBalance < payment)
                    throw new Exception("天喜币不足");

                Framework.DAL.User _daluser = new Framework.DAL.User();
                // The negative amount deducts the payment; the history row records the same
                // negative amount.
                if (!_daluser.UpdateScoreBalance(model.PostUserId, -payment, ref con, ref tran))
                    throw new Exception("更新天喜币失败");

                CRM.Model.CRMScoreHistory history = new CRM.Model.CRMScoreHistory();
                history.Amount = -payment;
                history.BizCode = "Consume";
                history.BizId = id;
                // The before and after figures come from the balance read earlier, e.g. 500 before
                // and 300 after for a payment of 200.
                history.Remark = string.Format("新开下载消费{0}个, 消费前{1}个，消费后{2}个", payment, user.ScoreBalance, user.ScoreBalance - payment);
                history.Time = DateTime.Now;
                history.UserId = model.PostUserId;

                CRM.DAL.CRMScoreHistory _dalhistory = new CRM.DAL.CRMScoreHistory();
                if (!_dalhistory.insertWithTran(history, ref con, ref tran))
                    throw new Exception("交易记录写入失败");

                tran.Commit();
                ret = true;
            }
            catch (Exception ex)
            {
                // Every failure is logged and rolled back, and the caller gets false; the
                // exception is not rethrown.
                Log.OutputException(ex);
                if (tran != null)
                    tran.Rollback();

                ret = false;
            }
            finally
            {
                if (tran != null)
                    tran.Dispose();

                if (con != null)
                    con.Close();
            }

            return ret;
        }

        /// <summary>
        /// 机器人处理
        /// </summary>
        private static Object lock_robot = new Object();
        /// <summary>
        /// Filters for Submit requests passing filter4EnableRobot, ordered by priority, then takes
        /// the first match. The static lock_robot makes reading and confirming one request a single
        /// step within this process, so two threads here cannot both take it. Returns null when
        /// nothing matches or when Confirm fails.
        /// </summary>
        public static Model.UserRequest RobotDeal()
        {
            Model.UserRequest request = null;
            DAL.UserRequest _dal = new DAL.UserRequest();
            _dal.filter4Status(UserRequestStatus.Submit.ToString());
            _dal.filter4EnableRobot();
            _dal.setOrder4Priority();
            lock (lock_robot)
            {
                request = _dal.GetModel();
                if (request != null)
                {
                    request.Status = UserRequestStatus.Confirm.ToString();
                    request.ConfirmTime = DateTime.Now;
                    request.LastMessage = "机器人已接单";

                    if (!_dal.Confirm(request))
                        return null;
                }
            }

            return request;
        }

        public static bool UpdateMessage(int requestId, string message)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            return _dal.UpdateMessage(requestId, message);
        }

        /// <summary>
        /// 根据起始页找规则
        /// </summary>
        public static bool MatchRule(int id)
        {
            // If no rule matches, MatchedRuleId keeps its stored value, and SetRuleId writes that
            // value back unchanged.
            Model.UserRequest model = UserRequest.GetModel(id);
            if (model == null)
                return false;

            Model.Rule rule = Rule.Match(model.StartUrl, false);
            if (rule != null)
            {
                model.MatchedRuleId = rule.ID;
            }

            return SetRuleId(id, model.MatchedRuleId);
        }

        public static bool SetRuleId(int id, int ruleId)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            return _dal.SetRuleId(id, ruleId);
        }

        public static List<Model.UserRequest> getOwner(int loginId)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            _dal.filter4PostUser(loginId);
            return _dal.GetModels();
        }
        /// <summary>
        /// Lists up to maxcount of the user's requests in Submit, Confirm or Finished; New, Over
        /// and Cancel are left out.
        /// </summary>
        public static List<Model.UserRequest> getModelsForRun(int userId, int maxcount = 99)
        {
            List<UserRequestStatus> liststatus = new List<UserRequestStatus>();
            liststatus.Add(UserRequestStatus.Submit);
            liststatus.Add(UserRequestStatus.Confirm);
            liststatus.Add(UserRequestStatus.Finished);
            return getModels(liststatus, null, userId, maxcount);
        }

        /// <summary>
        /// Statuses become an OR clause seeded with the always-false 1&lt;&gt;1, so each status can
        /// be appended as " Or ...". For example, Submit and Confirm give (1&lt;&gt;1 Or
        /// Status='Submit' Or Status='Confirm'). An empty list adds no status filter, and null
        /// requestId or userId skips that filter.
        /// </summary>
        public static List<Model.UserRequest> getModels(List<UserRequestStatus> listStatus, int? requestId, int? userId, int maxcount = 99)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            if (listStatus.Count > 0)
            {
                string strStatus = "1<>1";
                foreach (UserRequestStatus status in listStatus)
                {
                    strStatus += string.Format(" Or Status='{0}'", status);
                }
                _dal.appendWhere("", string.Format("({0})", strStatus));
            }

            if (requestId != null)
            {
                _dal.filter4ID((int)requestId);
            }

            if (userId != null)
            {
                _dal.filter4PostUser((int)userId);
            }

            _dal.setTopCount(maxcount);
            return _dal.GetModels();
        }

        /// <summary>
        /// Builds the same status clause as getModels but applies no top count, so all matching
        /// requests of the poster are returned.
        /// </summary>
        public static List<Model.UserRequest> getOwner(int loginId, List<UserRequestStatus> listStatus)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            _dal.filter4PostUser(loginId);
            if (listStatus.Count > 0)
            {
                string strStatus = "1<>1";
                foreach (UserRequestStatus status in listStatus)
                {
                    strStatus += string.Format(" Or Status='{0}'", status);
                }
                _dal.appendWhere("", string.Format("({0})", strStatus));
            }
            return _dal.GetModels();
        }

        /// <summary>
        /// 下载完成
        /// </summary>
        public static bool DoFinished(int id)
        {
            // Writes the finished state only, with no transaction and no refund check.
            DAL.UserRequest _dal = new DAL.UserRequest();
            return _dal.Finished(id);
        }
        /// <summary>
        /// 全部下载完成
        /// </summary>
        public static bool DoFinished(int id, int realCount)
        {
            // Refunds unused pre-paid downloads and marks the request finished in one transaction;
            // any failure is logged, rolled back and returned as false.
            bool ret = false;
            SqlTransaction tran = null;
            SqlConnection con = null;

            try
            {
                Model.UserRequest user_request = UserRequest.GetModel(id);
                if (user_request == null)
                {
                    throw new Exception("获取UserRequest数据失败");
                }
                User user = Framework.BLL.Dummy.User.GetModel(user_request.PostUserId);
                if (user == null)
                {
                    throw new Exception("获取用户数据失败");
                }

                // A request already marked Finished gets no refund here, so calling this again
                // does not return the money twice.
                if (user_request.Status != UserRequestStatus.Finished.ToString())
                {
                    //退款到天使币, 只有下载真正完成的时候才退款
                    if (realCount < user_request.PrePayCount)
                    {
                        //计算出能够退回的天喜币
                        int payment = user_request.Price * (user_request.PrePayCount - realCount);

                        //天喜币余额加上退回的天喜币
                        Framework.DAL.User _daluser = new Framework.DAL.User();
                        // The refund is the price times the downloads not made; for example, Price
                        // 2, PrePayCount 100 and realCount 60 return 80. When realCount is at or
                        // above PrePayCount, nothing is refunded.
                        if (!_daluser.UpdateScoreBalance(user_request.PostUserId, payment, ref con, ref tran))
                            throw new Exception("更新天喜币失败");

                        CRM.Model.CRMScoreHistory history = new CRM.Model.CRMScoreHistory();
                        history.Amount = payment;
                        history.BizCode = "Return";
                        history.BizId = id;
                        // The before and after figures use the balance loaded before the refund,
                        // e.g. 300 before and 380 after.
                        history.Remark = string.Format("下载未达指定数量，返还{0}个, 返还前{1}个，返回后{2}个", payment, user.ScoreBalance, user.ScoreBalance + payment);
                        history.Time = DateTime.Now;
                        history.UserId = user_request.PostUserId;

                        CRM.DAL.CRMScoreHistory _dalhistory = new CRM.DAL.CRMScoreHistory();
                        if (!_dalhistory.insertWithTran(history, ref con, ref tran))
                            throw new Exception("交易记录写入失败");

                    }
                }

                //写入完成状态
                DAL.UserRequest _dal = new DAL.UserRequest();
                // The finished state is written in the same transaction whether or not a refund
                // happened.
                if (!_dal.FinishedWithTran(id, ref con, ref tran))
                    throw new Exception("完成状态写入失败");

                tran.Commit();
                ret = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (tran != null)
                    tran.Rollback();

                ret = false;
            }
            finally
            {
                if (tran != null)
                    tran.Dispose();

                if (con != null)
                    con.Close();
            }

            return ret;
        }

        /// <summary>
        /// 重置下载进程
        /// </summary>
        public static bool Reset(int id)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            return _dal.Reset(id);
        }

        public static bool DoCancel(int id)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            // The cached results are removed only after the cancel succeeds, and the result
            // reports the cache deletes (the request's rows, found by RequestId).
            if (_dal.Cancel(id))
            {
                bool ret = true;
                foreach (Model.ResultCache cache in ResultCache.getModels(id))
                    ret = Dummy.ResultCache.Delete(cache.ID) && ret;
                return ret;
            }
            else
                return false;
        }

        public static bool DoReject(int id, string message)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();
            return _dal.Reject(id, message);
        }
    }
}
