/*
 * Business-layer static methods for user accounts: listing and lookup, login checks against
 * MD5-hashed passwords, registration, role-based right checks, and changes to score and account
 * balances. Each method creates a new DAL object, applies filter calls to it, and then runs one
 * fetch, count or existence check, so no query state carries over between calls. Writes that span
 * several tables (registration, score charges, TXBChange) pass one SqlConnection and
 * SqlTransaction by ref through each DAL call. They commit at the end, roll back on any exception
 * and report failure as false rather than throwing. Right lookups go from right code to role-right
 * maps, then to role-user maps and finally to users, passing ids between steps as comma-separated
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obremex.Framework.Model;
using Obremex.Framework.DAL;
using Obremex.CommonLib.App.Cryptography;
using Obremex.CommonLib.App;

namespace Obremex.Framework.BLL
{
    //编写业务逻辑（代码生成）
    public class User : Obremex.Framework.BLL.Dummy.User
    {
        public User()
            : base()
        {

        }

        /// <summary>
        /// 获得用户记录（业务逻辑）
        /// </summary>
        /// <param name="keyword">关键词（模糊搜索）</param>
        /// <param name="maxCount">获取记录数</param>
        /// <returns>返回用户Model列表</returns>
        public static List<Obremex.Framework.Model.User> GetModels(
           string keyword,
           DateTime? LoginTimeBegin,
           DateTime? LoginTimeEnd,
           int? categoryId,
           int maxCount = 99
           )
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            // The row limit is written straight into the select clause, so maxCount 99 gives "Top
            // 99 *". The department overload below sets the same limit through setTopCount
            // instead.
            dao.setSelect(string.Format("Top {0} *", maxCount));      //注意：大括号就最好都带上，
            dao.filterLike(keyword);
            // The login-time range is applied only when both bounds are given; a single bound on
            // its own is ignored.
            if (LoginTimeBegin.HasValue && LoginTimeEnd.HasValue)
            {
                dao.appendDateTimeWhere("LastLoginTime", LoginTimeBegin.Value, LoginTimeEnd.Value);
            }

            dao.setOrder("RegTime DESC");   //按注册时间降序正排序

            return dao.GetModels();
        }

        public static Obremex.Framework.Model.User Login(string username, string password)
        {
            // Hashes the plain password and delegates to LoginByMd5. Callers that already hold the
            // hash call LoginByMd5 directly.
            return LoginByMd5(username, MD5.Encrypt(password));
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password4md5">密码</param>
        /// <returns></returns>
        public static Obremex.Framework.Model.User LoginByMd5(string username, string password4md5)
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            // Both filters must match the same record, so a wrong name or a wrong hash gives null.
            dao.filter4Username(username);
            dao.filter4Password(password4md5);

            Model.User user = dao.GetModel();
            if (user != null)
            {
                // Only a successful match stamps the last login time. getModel below runs the same
                // lookup without this side effect, and getActiveCount counts users by this
                // timestamp.
                UpdateLastLoginTime(user.LoginName);
            }

            return user;
        }

        /// <summary>
        /// Same username and hash lookup as LoginByMd5, but it leaves LastLoginTime untouched.
        /// </summary>
        public static Obremex.Framework.Model.User getModel(string username, string password4md5)
        {
            DAL.User dao = new DAL.User();
            dao.filter4Username(username);
            dao.filter4Password(password4md5);

            return dao.GetModel();
        }

        public static bool UpdateLastLoginTime(string loginName)
        {
            return new DAL.User().UpdateLastLoginTime(loginName);
        }

        /// <summary>
        /// 检测用户是否正确
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool CheckLogin(int userId, string password)
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            dao.filter4ID(userId);
            // The plain password is replaced by its hash before filtering, because the stored
            // value is compared in hashed form, as written by Register and ModifyPassword.
            password = MD5.Encrypt(password);
            dao.filter4Password(password);

            return dao.HasRecord();
        }

        /// <summary>
        /// Unlike the userId overload, this one expects an already hashed password and does not
        /// hash it again.
        /// </summary>
        public static bool CheckLogin(string loginName, string password_md5)
        {
            DAL.User dao = new DAL.User();
            dao.filter4Username(loginName);
            dao.filter4Password(password_md5);

            return dao.HasRecord();
        }

        /// <summary>
        /// 获得用户记录（业务逻辑）
        /// </summary>
        /// <param name="departmentId">部门ID</param>
        /// <param name="maxCount">获取记录数</param>
        /// <returns>返回用户Model列表</returns>
        public static List<Obremex.Framework.Model.User> GetModels(
           int departmentId,
           int maxCount = 99
           )
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            // Department listing uses the same newest-registration-first order as the keyword
            // search.
            dao.setTopCount(maxCount);
            dao.filter4DepartmentId(departmentId);

            dao.setOrder("RegTime DESC");   //按注册时间降序正排序

            return dao.GetModels();
        }

        public static string GetLoginName(int userId)
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            dao.filter4ID(userId);
            Model.User user = dao.GetModel();
            if (user != null)
            {
                return user.LoginName;
            }
            // An unknown id yields an empty string, not null, so callers can't tell a missing user
            // from an empty name.
            return "";
        }

        public static string GetUserName(int userId)
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            dao.filter4ID(userId);
            Model.User user = dao.GetModel();
            if (user != null)
            {
                return user.NickName;
            }
            // Returns NickName for the id, or an empty string when no user matches.
            return "";

        }


        public static bool ModifyPassword(
            int userId,
            string password
            )
        {
            DAL.User dao = new DAL.User();
            // Hashes before storing, so the new password is later found by Login, CheckLogin and
            // LoginByMd5.
            return dao.ModifyPassword(userId, MD5.Encrypt(password));
        }

        /// <summary>
        /// 通过邀请码注册
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="nickname"></param>
        /// <param name="password"></param>
        /// <param name="regIP"></param>
        /// <param name="inviteCode"></param>
        /// <param name="new_user_score"></param>
        /// <returns></returns>
        public static bool Register(
            string loginName,
            string nickname,
            string password,
            string regIP,
            string inviteCode = "",
            int new_user_score = 10
            )
        {
            // Each of these guards returns false before any write. Empty fields, a name that is
            // already taken, and names containing braces are all refused.
            if (string.IsNullOrEmpty(loginName)) return false;
            if (string.IsNullOrEmpty(nickname)) return false;
            if (string.IsNullOrEmpty(password)) return false;
            if (HasLoginName(loginName)) return false;
            if (loginName.Contains("{")) return false;
            if (loginName.Contains("}")) return false;

            DAL.User checkDao = new DAL.User();
            // Rate check by registration IP over the last 30 minutes. With 3 earlier registrations
            // the count is 3, which is not over 3, so a 4th is allowed; with 4 earlier ones the
            // 5th is refused.
            DateTime dt = DateTime.Now.AddMinutes(-30);
            checkDao.filter4RegIP(regIP);
            checkDao.filter4RegTime(dt, DateTime.Now);
            if (checkDao.GetModels().Count > 3)
            {
                return false;     //注册太频繁了
            }

            //默认用户组
            int group_id = 0;
            // The default group comes from a static setting, using the key as spelled. An empty
            // value leaves group 0. This runs before the try block, so a non-numeric value makes
            // int.Parse throw to the caller instead of returning false.
            string sg = Setting.getValue(Setting.SettingType.Static, "User.Deafult.Group");
            if (!string.IsNullOrEmpty(sg))
            {
                group_id = int.Parse(sg);   
            }

            bool success = false;
            // Both start null and are passed by ref to the DAL calls, which set them. Later calls
            // reuse the same connection and transaction so their writes commit or roll back
            // together.
            SqlTransaction sqlTran = null;
            SqlConnection conn = null;
            try
            {
                DAL.User userDao = new DAL.User();
                // The password is stored hashed. The new user's id is returned, and the initial
                // score is passed along with the group and invite code.
                int userId = userDao.Register(loginName, nickname, MD5.Encrypt(password), regIP, group_id, inviteCode, new_user_score, ref conn, ref sqlTran);
                // A non-positive id counts as failure; throwing sends control to the catch block,
                // which rolls back.
                if (userId <= 0)
                {
                    throw new Exception("注册失败");
                }

                //记录默认赠送记录
                CRM.Model.CRMScoreHistory history = new CRM.Model.CRMScoreHistory();
                history.Amount = new_user_score;
                history.BizCode = "Charge";
                history.BizId = userId;
                history.Remark = string.Format("新用户注册赠送{0}个", new_user_score);
                history.Time = DateTime.Now;
                history.UserId = userId;
                bool t = new CRM.DAL.CRMScoreHistory().insertWithTran(history, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("交易记录写入失败");
                }

                // Reached only after the user row and the history row are both written.
                sqlTran.Commit();
                success = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                // The transaction can still be null if the first DAL call failed before creating
                // it, so Rollback is guarded.
                if (sqlTran != null)
                {
                    sqlTran.Rollback();
                }
                success = false;
            }
            finally
            {
                // Runs on both success and failure: it disposes the transaction and closes the
                // connection that the DAL calls opened.
                if (sqlTran != null)
                {
                    sqlTran.Dispose();
                }

                if (conn != null)
                {
                    conn.Close();
                }
            }

            return success;
        }

        public static bool HasLoginName(string loginName)
        {
            Obremex.Framework.DAL.User dao = new Obremex.Framework.DAL.User();
            dao.filter4Username(loginName);
            return dao.HasRecord();
        }

        public static List<Model.User> GetUsersFromRightCode(string rightcode)
        {
            List<Model.User> users = new List<Model.User>();

            Framework.DAL.RightCode rightCodeDao = new DAL.RightCode();
            rightCodeDao.filter4Number(rightcode);
            Model.RightCode rightCode = rightCodeDao.GetModel();
            if (rightCode == null)
            {
                return users;
            }

            Obremex.Framework.DAL.RoleRightMap roleRightMapDao = new DAL.RoleRightMap();
            roleRightMapDao.filter4RightCodeId(rightCode.ID);
            List<Model.RoleRightMap> roleRightMaps = roleRightMapDao.GetModels();
            string roleIds = "";
            foreach (Model.RoleRightMap map in roleRightMaps)
            {
                roleIds += map.RoleID.ToString() + ",";
            }
            // Drops the trailing comma, so role ids 3 and 7 become "3,7". Unlike HasRight, no
            // early return follows when the list is empty, so the next filters may receive an
            // empty string.
            if (roleIds.Length > 0)
            {
                roleIds = roleIds.Substring(0, roleIds.Length - 1);
            }
            Obremex.Framework.DAL.RoleUserMap roleUserMapDao = new DAL.RoleUserMap();
            roleUserMapDao.filter4RoleIds(roleIds);
            List<Model.RoleUserMap> roleUserMaps = roleUserMapDao.GetModels();
            string userIds = "";
            foreach (Model.RoleUserMap map in roleUserMaps)
            {
                userIds += map.UserID.ToString() + ",";
            }
            if (userIds.Length > 0)
            {
                userIds = userIds.Substring(0, userIds.Length - 1);
            }

            Obremex.Framework.DAL.User userDao = new Obremex.Framework.DAL.User();
            userDao.filter4Ids(userIds);

            // Users are looked up by the joined id list built from the role-user maps.
            return userDao.GetModels();
        }

        public static bool HasRight(int userId, string rightcode)
        {
            Framework.DAL.RightCode rightCodeDao = new DAL.RightCode();
            rightCodeDao.filter4Number(rightcode);
            Model.RightCode rightCode = rightCodeDao.GetModel();
            if (rightCode == null)
            {
                return false;
            }

            Obremex.Framework.DAL.RoleRightMap roleRightMapDao = new DAL.RoleRightMap();
            roleRightMapDao.filter4RightCodeId(rightCode.ID);
            List<Model.RoleRightMap> roleRightMaps = roleRightMapDao.GetModels();
            string roleIds = "";
            foreach (Model.RoleRightMap map in roleRightMaps)
            {
                roleIds += map.RoleID.ToString() + ",";
            }
            if (roleIds.Length > 0)
            {
                roleIds = roleIds.Substring(0, roleIds.Length - 1);
            }

            // With no role holding the right, the method returns false without querying role
            // memberships.
            if (string.IsNullOrEmpty(roleIds))
            {
                return false;
            }

            Obremex.Framework.DAL.RoleUserMap roleUserMapDao = new DAL.RoleUserMap();
            roleUserMapDao.filter4RoleIds(roleIds);
            // Both filters apply, so true means the user belongs to at least one role that grants
            // the right.
            roleUserMapDao.filter4UserId(userId);

            return roleUserMapDao.HasRecord();
        }

        public static bool UpdateUserInfo(Model.User user)
        {
            return new DAL.User().Update(user);
        }

        /// <summary>
        /// 通过登录名来获得用户
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public static Model.User getModelByLoginName(string loginName)
        {
            // A null or empty name returns null without querying.
            if (string.IsNullOrEmpty(loginName))
            {
                return null;
            }

            DAL.User dao = new DAL.User();
            dao.filter4Username(loginName);
            return dao.GetModel();
        }

        public static bool UpdateUserInfo4Member(Obremex.Framework.Model.User model)
        {
            return new Obremex.Framework.DAL.User().UpdateUserInfo4Member(model);
        }

        /// <summary>
        /// 获得关键词对应的用户IDs
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static string getUserIds(string keyword)
        {
            DAL.User dao = new DAL.User();
            dao.filterLike(keyword);
            List<Model.User> users = dao.GetModels();

            // Joins the matching user ids with commas; for example, users 5 and 9 give "5,9". No
            // match gives an empty string.
            string s = "";
            foreach (Model.User user in users)
            {
                s += user.ID.ToString() + ",";
            }
            if (s.Length > 0)
            {
                s = s.Substring(0, s.Length - 1);
            }
            return s;
        }

        public static bool UpdateAccountBalance(string loginName, decimal amount)
        {
            return new DAL.User().UpdateAccountBalance(loginName, amount);
        }

        public static bool UpdateAccountBalance(int userId, decimal amount)
        {
            return new DAL.User().UpdateAccountBalance(userId, amount);
        }

        public static decimal GetAccountBalance(int userId)
        {
            // Loads by id through the base class. A missing user reads as a zero balance.
            Model.User user = BLL.Dummy.User.GetModel(userId);
            if (user != null)
            {
                return user.AccountBalance;
            }
            return decimal.Zero;
        }

        public static bool UpdateUserInfo4Agent(Obremex.Framework.Model.User model)
        {
            return new Obremex.Framework.DAL.User().UpdateUserInfo4Agent(model);
        }

        /// <summary>
        /// 获得已邀请人数
        /// </summary>
        /// <param name="userId">邀请给人ID</param>
        /// <returns></returns>
        public static int GetInviteCount(int userId)
        {
            DAL.User dao = new DAL.User();
            dao.filter4InviteUserId(userId);
            // Counts users whose inviter filter matches userId.
            return dao.GetCount();
        }

        public static bool ChargeScoreBalance(int orderId, int userId, decimal amount)
        {
            bool success = false;
            SqlTransaction sqlTran = null;
            SqlConnection conn = null;

            // The old balance is read outside the transaction and before the update, so the remark
            // records the pre-charge figure.
            int oldBalance = GetScoreBalance(userId);

            try
            {
                //更新天喜币账户
                bool t = (new DAL.User()).UpdateScoreBalance(userId, amount, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("更新天喜币失败");
                }

                //记录交易
                CRM.Model.CRMScoreHistory chargeHis = new CRM.Model.CRMScoreHistory();
                chargeHis.Amount = amount;
                chargeHis.BizCode = "Charge";
                chargeHis.BizId = orderId;
                // For example, oldBalance 20 and amount 5 give a remark showing 20 before and 25
                // after.
                chargeHis.Remark = string.Format("用户充值{0}个, 充值前{1}个，充值后{2}个", amount, oldBalance, (decimal)oldBalance + amount);
                chargeHis.Time = DateTime.Now;
                chargeHis.UserId = userId;
                t = (new CRM.DAL.CRMScoreHistory()).insertWithTran(chargeHis, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("交易记录写入失败");
                }

                //设置订单状态为已经发货
                t = new Sale.DAL.Order().setStatusWithTran(orderId, "已发货", ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("订单状态未能改为已发货");
                }

                // Commit happens only once all three writes have reported true.
                sqlTran.Commit();
                success = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (sqlTran != null)
                {
                    sqlTran.Rollback();
                }
                success = false;
            }
            finally
            {
                if (sqlTran != null)
                {
                    sqlTran.Dispose();
                }

                if (conn != null)
                {
                    conn.Close();
                }
            }

            return success;
        }

        public static int GetScoreBalance(int userId)
        {
            Model.User user = BLL.Dummy.User.GetModel(userId);
            if (user == null)
            {
                return 0;
            }
            return user.ScoreBalance;
        }

        /// <summary>
        /// 充值天喜币
        /// </summary>
        /// <param name="bizCode"></param>
        /// <param name="bizId"></param>
        /// <param name="userId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static bool ChargeScoreBalance(string bizCode, int bizId, int userId, decimal amount)
        {
            bool success = false;
            SqlTransaction sqlTran = null;
            SqlConnection conn = null;

            // The remark template comes from a category under "TXB.Change" keyed by bizCode. A
            // missing category or an empty description returns false before any connection is
            // opened or any write made.
            Model.Category category = BLL.Category.getModel("TXB.Change", bizCode);
            if (category == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(category.Description))
            {
                return false;
            }

            string transferDes = category.Description;


            // Read before the transaction starts, so {1} in the template is the balance before the
            // change.
            int oldBalance = GetScoreBalance(userId);

            try
            {
                //更新天喜币账户
                bool t = (new DAL.User()).UpdateScoreBalance(userId, amount, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("更新天喜币失败");
                }

                //记录交易
                CRM.Model.CRMScoreHistory chargeHis = new CRM.Model.CRMScoreHistory();
                chargeHis.Amount = amount;
                chargeHis.BizCode = bizCode;
                chargeHis.BizId = bizId;
                // The category description is used as a format string: {0} is the amount, {1} the
                // old balance and {2} the new balance. The int balance is widened to decimal for
                // the sum.
                chargeHis.Remark = string.Format(transferDes, amount, oldBalance, oldBalance + amount);
                chargeHis.Time = DateTime.Now;
                chargeHis.UserId = userId;
                t = (new CRM.DAL.CRMScoreHistory()).insertWithTran(chargeHis, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("交易记录写入失败");
                }

                sqlTran.Commit();
                success = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (sqlTran != null)
                {
                    sqlTran.Rollback();
                }
                success = false;
            }
            finally
            {
                if (sqlTran != null)
                {
                    sqlTran.Dispose();
                }

                if (conn != null)
                {
                    conn.Close();
                }
            }

            return success;
        }

        public static bool TXBChange(string bizCode, int userId, decimal amount, string reason)
        {
            bool success = false;
            SqlTransaction sqlTran = null;
            SqlConnection conn = null;

            // Held as decimal so both the remark and the sufficiency check use decimal arithmetic
            // with amount.
            decimal oldBalance = GetScoreBalance(userId);

            try
            {
                //记录交易
                CRM.Model.CRMScoreHistory chargeHis = new CRM.Model.CRMScoreHistory();
                chargeHis.Amount = amount;
                chargeHis.BizCode = bizCode;
                // No separate business id is taken here, so the user id is recorded as BizId.
                chargeHis.BizId = userId;
                chargeHis.Remark = string.Format("{0}。变动{1}个, 变动前{2}个，变动后{3}个", reason, amount, oldBalance, oldBalance + amount);
                chargeHis.Time = DateTime.Now;
                chargeHis.UserId = userId;
                bool t = (new CRM.DAL.CRMScoreHistory()).insertWithTran(chargeHis, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("交易记录写入失败");
                }

                // Only a deduction is checked. For example, balance 10 and amount -15 give -5, so
                // it throws and everything rolls back; any positive amount skips the check.
                if (amount < 0 && oldBalance + amount < 0)
                {
                    throw new Exception("账户余额不足");
                }

                //更新天喜币账户
                t = (new DAL.User()).UpdateScoreBalance(userId, amount, ref conn, ref sqlTran);
                if (!t)
                {
                    throw new Exception("更新天喜币失败");
                }

                sqlTran.Commit();
                success = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (sqlTran != null)
                {
                    sqlTran.Rollback();
                }
                success = false;
            }
            finally
            {
                if (sqlTran != null)
                {
                    sqlTran.Dispose();
                }

                if (conn != null)
                {
                    conn.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// 获得一段时间内的登录用户数
        /// </summary>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public static int getActiveCount(DateTime dtBegin, DateTime dtEnd)
        {
            DAL.User dao = new DAL.User();
            dao.appendDateTimeWhere("LastLoginTime", dtBegin, dtEnd);
            // Counts users by the LastLoginTime range, a field updated by LoginByMd5 on each
            // successful login.
            return dao.GetCount();
        }


    }
}
