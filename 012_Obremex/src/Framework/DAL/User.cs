/*
 * Extends the generated user accessor with writes to the user table and with extra filters. Each
 * write formats SQL with the _from table name and runs it with Execute, or with a transactional
 * variant. Most writes build their parameters with one of the Model2SqlParam* helpers. Register
 * and UpdateScoreBalance take the caller's connection and transaction by ref, so they join a
 * larger unit of work. ModifyPassword and both UpdateAccountBalance overloads first load the user
 * through a separate User instance, which leaves this instance's filters untouched. The filter
 * methods pass columns and values to inherited append helpers that shape later reads.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL
{
    public class User : Dummy.User
    {
        public User()
        {
        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Update(Model.User entity)
        {
            // Writes every listed profile column from the entity to the row with the entity's ID.
            // Password, registration data and balances keep their stored values.
            string sql = string.Format(@"
Update {0} Set 
LoginName=@LoginName,NickName=@NickName,OrgID=@OrgID,DepartmentID=@DepartmentID,Status=@Status,WorkNumber=@WorkNumber,Title=@Title,JoinDate=@JoinDate,LeaveDate=@LeaveDate,Position=@Position,Resume=@Resume,EMail=@EMail,IM1=@IM1,IM2=@IM2,TelephoneNumberOffice=@TelephoneNumberOffice,TelephoneNumberHome=@TelephoneNumberHome,Mobile=@Mobile,Nationality=@Nationality,Remark=@Remark
Where ID=@Id", _from);
            // Model2SqlParamUserInfo supplies the parameters for this statement, ID included.
            SqlParameter[] paras = Model2SqlParamUserInfo(entity);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// This is the parameter set for Update; keep it in step with the column list there when a
        /// profile field is added.
        /// </summary>
        protected SqlParameter[] Model2SqlParamUserInfo(Model.User model)
        {
            return new List<SqlParameter>() { new SqlParameter("@ID", model.ID)
                                            , new SqlParameter("@LoginName", model.LoginName)
                                            , new SqlParameter("@NickName", model.NickName)
                                            , new SqlParameter("@OrgID", model.OrgID)
                                            , new SqlParameter("@DepartmentID", model.DepartmentID)
                                            , new SqlParameter("@Status", model.Status)
                                            , new SqlParameter("@WorkNumber", model.WorkNumber)
                                            , new SqlParameter("@Title", model.Title)
                                            , new SqlParameter("@JoinDate", model.JoinDate)
                                            , new SqlParameter("@LeaveDate", model.LeaveDate)
                                            , new SqlParameter("@Position", model.Position)
                                            , new SqlParameter("@Resume", model.Resume)
                                            , new SqlParameter("@EMail", model.EMail)
                                            , new SqlParameter("@IM1", model.IM1)
                                            , new SqlParameter("@IM2", model.IM2)
                                            , new SqlParameter("@TelephoneNumberOffice", model.TelephoneNumberOffice)
                                            , new SqlParameter("@TelephoneNumberHome", model.TelephoneNumberHome)
                                            , new SqlParameter("@Mobile", model.Mobile)
                                            , new SqlParameter("@Nationality", model.Nationality)
                                            , new SqlParameter("@Remark", model.Remark)
                                            }.ToArray();
        }

        /// <summary>
        /// This is the parameter set for Clone. It carries the password and registration data that
        /// Update leaves out.
        /// </summary>
        protected SqlParameter[] Model2SqlParamCloneRegiste(Model.User model)
        {
            List<SqlParameter> paras = new List<SqlParameter>();

            paras.Add(new SqlParameter("@ID", model.ID));
            paras.Add(new SqlParameter("@LoginName", model.LoginName));
            paras.Add(new SqlParameter("@NickName", model.NickName));
            paras.Add(new SqlParameter("@Password", model.Password));
            paras.Add(new SqlParameter("@OrgID", model.OrgID));
            paras.Add(new SqlParameter("@DepartmentID", model.DepartmentID));
            paras.Add(new SqlParameter("@RegIP", model.RegIP));
            paras.Add(new SqlParameter("@RegTime", model.RegTime));
            // LastLoginTime is passed only from the year 2000 on, so an unset DateTime (year 1)
            // adds no parameter; Clone picks its statement with a related year test.
            if (model.LastLoginTime.Year >= 2000)
            {
                paras.Add(new SqlParameter("@LastLoginTime", model.LastLoginTime));
            }

            return paras.ToArray();
        }

        /// <summary>
        /// This is the parameter set for ModifyPassword; only the ID and the password are
        /// referenced in its SQL.
        /// </summary>
        protected SqlParameter[] Model2SqlParamPassword(Model.User model)
        {
            return new List<SqlParameter>() { new SqlParameter("@ID", model.ID)
                                            , new SqlParameter("@LoginName", model.LoginName)
                                            , new SqlParameter("@Password", model.Password) }.ToArray();
        }

        /// <summary>
        /// This is the parameter set for the two insert statements in Register.
        /// </summary>
        protected SqlParameter[] Model2SqlParam4Register(Model.User model)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@LoginName", model.LoginName));
            paras.Add(new SqlParameter("@NickName", model.NickName));
            // The login name is also used as the EMail value stored at registration.
            paras.Add(new SqlParameter("@Email", model.LoginName));
            paras.Add(new SqlParameter("@Password", model.Password));
            paras.Add(new SqlParameter("@RegIP", model.RegIP));
            paras.Add(new SqlParameter("@RegTime", model.RegTime));
            paras.Add(new SqlParameter("@DepartmentId", model.DepartmentID));
            paras.Add(new SqlParameter("@ScoreBalance", model.ScoreBalance));
            // @InviteUserId is added only for a positive inviter ID. That is the same case in
            // which Register picks the insert statement that names it.
            if (model.InviteUserId > 0)
            {
                paras.Add(new SqlParameter("@InviteUserId", model.InviteUserId));
            }

            return paras.ToArray();
        }

        /// <summary>
        /// The current balance read from the row is passed with the amount. The update adds the
        /// amount to the stored balance.
        /// </summary>
        protected SqlParameter[] Model2SqlParamAccountBalance(Model.User model, decimal amount)
        {
            return new List<SqlParameter>() { new SqlParameter("@ID", model.ID)
                                            , new SqlParameter("@LoginName", model.LoginName)
                                            , new SqlParameter("@AccountBalance", model.AccountBalance)
                                            , new SqlParameter("@Amount", amount)
                                            }.ToArray();
        }

        /// <summary>
        /// This is the parameter set for UpdateUserInfo4Agent: the six columns it writes, plus the
        /// ID.
        /// </summary>
        protected SqlParameter[] Model2SqlParamAgent(Model.User model)
        {
            return new List<SqlParameter>() { new SqlParameter("@ID", model.ID)
                                            , new SqlParameter("@NickName", model.NickName)
                                            , new SqlParameter("@Mobile", model.Mobile)
                                            , new SqlParameter("@EMail", model.EMail)
                                            , new SqlParameter("@IM1", model.IM1)
                                            , new SqlParameter("@TelephoneNumberOffice", model.TelephoneNumberOffice)
                                            , new SqlParameter("@Remark", model.Remark)
                                            }.ToArray();
        }

        /// <summary>
        /// This is the parameter set for UpdateUserInfo4Member: the ID plus nickname, mobile and
        /// address.
        /// </summary>
        protected SqlParameter[] Model2SqlParamMember(Model.User model)
        {
            return new List<SqlParameter>() { new SqlParameter("@ID", model.ID)
                                            , new SqlParameter("@NickName", model.NickName)
                                            , new SqlParameter("@Mobile", model.Mobile)
                                            , new SqlParameter("@Address", model.Address)
                                            }.ToArray();
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool ModifyPassword(int userId, string password)
        {
            // A separate instance does the lookup, so filters on this instance stay as they were.
            User d = new User();
            d.filter4ID(userId);
            Model.User entity = d.GetModel();

            // The reloaded entity supplies ID and LoginName to the parameter set, and the
            // statement itself keys on ID.
            string sql = string.Format(@"Update {0} Set Password=@Password Where ID=@Id", _from);
            entity.Password = password;
            SqlParameter[] paras = Model2SqlParamPassword(entity);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="nickName"></param>
        /// <param name="password"></param>
        /// <param name="regIP"></param>
        /// <param name="departmentId"></param>
        /// <param name="inviteCode"></param>
        /// <param name="scoreBalance"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Register(string loginName, string nickName, string password, string regIP, int departmentId, string inviteCode, int scoreBalance, ref SqlConnection conn, ref SqlTransaction tran)
        {
            User d = new User();

            // A fresh entity starts with InviteUserId 0. That keeps @InviteUserId out of the
            // parameters unless a valid code replaces it.
            Model.User entity = new Model.User();
            entity.LoginName = loginName;
            entity.NickName = nickName;
            entity.Password = password;
            entity.RegIP = regIP;
            // The registration time is the local server clock at the moment of the call.
            entity.RegTime = System.DateTime.Now;
            entity.DepartmentID = departmentId;
            entity.InviteUserId = 0;
            entity.ScoreBalance = scoreBalance;
            string sql = "";
            // An invite code counts only when it parses as a positive integer. Otherwise the user is
            // registered with no inviter.
            if (!string.IsNullOrEmpty(inviteCode))
            {
                int inviteUserId = 0;
                if (int.TryParse(inviteCode, out inviteUserId) && inviteUserId > 0)
                {
                    entity.InviteUserId = inviteUserId;
                    sql = string.Format(@"
Insert Into {0} (LoginName,NickName,Password,RegIP,RegTime,DepartmentId,EMail,ScoreBalance,InviteUserId) Values(@LoginName,@NickName,@Password,@RegIP,@RegTime,@DepartmentId,@EMail,@ScoreBalance,@InviteUserId);  select @@identity;", _from);
                }
            }

            // Falls back to the insert without InviteUserId when the code is empty or not a positive number.
            if (string.IsNullOrEmpty(sql))
            {
                sql = string.Format(@"
Insert Into {0} (LoginName,NickName,Password,RegIP,RegTime,DepartmentId,EMail,ScoreBalance) Values(@LoginName,@NickName,@Password,@RegIP,@RegTime,@DepartmentId,@EMail,@ScoreBalance);  select @@identity;", _from);
            }

            // The parameter set follows the entity, so its InviteUserId must agree with the chosen
            // statement.
            SqlParameter[] paras = Model2SqlParam4Register(entity);
            // Runs on the caller's connection and transaction. The trailing select @@identity
            // makes the scalar the new row's ID.
            object obj = this.ExecuteScalarWithTrans(ref conn, ref tran, sql, paras);
            if (obj != null)
            {
                // The identity comes back as a number, so for a new ID of 42 its text "42" parses
                // to 42. A null scalar returns -1.
                return int.Parse(obj.ToString());
            }

            return -1;
        }

        /// <summary>
        /// 克隆User
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Clone(Model.User model)
        {
            User d = new User();
            string sql = "";
            // An unset or pre-2001 LastLoginTime, for example the default year 1, uses the insert
            // without that column.
            if (model.LastLoginTime.Year <= 2000)
            {
                sql = string.Format(
@"
Insert Into {0}(LoginName,NickName,Password,OrgID,DepartmentID,RegIP,RegTime) 
Values(@LoginName,@NickName,@Password,@OrgID,@DepartmentID,@RegIP,@RegTime)", _from);
            }
            else
            {
                // From 2001 on, LastLoginTime is copied together with the other columns.
                sql = string.Format(
@"
Insert Into {0}(LoginName,NickName,Password,OrgID,DepartmentID,RegIP,RegTime,LastLoginTime) 
Values(@LoginName,@NickName,@Password,@OrgID,@DepartmentID,@RegIP,@RegTime,@LastLoginTime)", _from);
            }

            // The model's ID goes to the builder, but neither statement names it, so the copy is
            // inserted as a new row.
            SqlParameter[] paras = Model2SqlParamCloneRegiste(model);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// 修改账户余额
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public bool UpdateAccountBalance(int userId, decimal amount)
        {
            // Reads the user by ID so the update can target the row by LoginName.
            User d = new User();
            d.filter4ID(userId);
            Model.User entity = d.GetModel();

            // For example, a stored balance of 100 and an amount of -30 set the balance to 70. The
            // update adds the amount to the stored balance in SQL.
            string sql = string.Format(@"Update {0} Set AccountBalance=AccountBalance+@Amount Where LoginName=@LoginName", _from, amount);
            SqlParameter[] paras = Model2SqlParamAccountBalance(entity, amount);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// 修改账户余额
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public bool UpdateAccountBalance(string loginName, decimal amount)
        {
            // This is the same balance update keyed by login name. The user is read first, and the
            // increment is applied in SQL to the stored value; for example, a stored 100 plus an
            // amount of 25 gives 125.
            User d = new User();
            d.filter4Username(loginName);
            Model.User entity = d.GetModel();

            string sql = string.Format(@"Update {0} Set AccountBalance=AccountBalance+@Amount Where LoginName=@LoginName", _from, amount);
            SqlParameter[] paras = Model2SqlParamAccountBalance(entity, amount);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// 更新最后登录时间
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public bool UpdateLastLoginTime(string loginName)
        {
            // The timestamp is the local server clock, written into the SQL text as a yyyy-MM-dd
            // HH:mm:ss literal, so it carries no fractional seconds.
            string sql = string.Format(@"Update {0} Set LastLoginTime='{1}' Where LoginName=@LoginName", _from, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // A null login name becomes an empty string so the parameter always has a value; the
            // update then touches only rows whose LoginName is empty.
            SqlParameter[] paras = { new SqlParameter("@LoginName", loginName ?? "") };
            return this.Execute(sql, paras);
        }

        public bool UpdateUserInfo4Member(Model.User model)
        {
            // Changes only nickname, mobile and address for the row with the model's ID.
            string sql = string.Format(@"Update {0} Set NickName=@NickName, Mobile=@Mobile, Address=@Address Where Id=@Id", _from);
            SqlParameter[] paras = Model2SqlParamMember(model);
            return this.Execute(sql, paras);
        }

        public bool UpdateUserInfo4Agent(Model.User model)
        {
            // Changes only these six contact and remark columns, keyed by the model's ID.
            string sql = string.Format(@"Update {0} Set NickName=@NickName, Mobile=@Mobile, EMail=@EMail, IM1=@IM1, TelephoneNumberOffice=@TelephoneNumberOffice, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] paras = Model2SqlParamAgent(model);
            return this.Execute(sql, paras);
        }

        /// <summary>
        /// 按登录名过滤
        /// </summary>
        /// <param name="username"></param>
        public void filter4Username(string username)
        {
            // Exact match on LoginName. UpdateAccountBalance(string) uses it to find the user
            // before updating.
            appendStringWhere4Equal("LoginName", username);
        }

        /// <summary>
        /// 按inviteUserId筛选
        /// </summary>
        /// <param name="inviteUserId"></param>
        public void filter4InviteUserId(int inviteUserId)
        {
            // Exact match on the InviteUserId that Register stores for users who signed up with a
            // valid code.
            appendIntWhere4Equal("InviteUserId", inviteUserId);
        }

        public void filterLike(string keyword)
        {
            // A null or empty keyword adds no condition.
            if (string.IsNullOrEmpty(keyword))
            {
                return;
            }

            // Doubling single quotes keeps the keyword inside the string literals it is formatted
            // into; % and _ in the keyword still act as LIKE wildcards.
            keyword = keyword.Replace("'", "''");
            string where = "";
            int id = 0;
            // A keyword that parses as an int also matches ID exactly. For example, "123" finds ID
            // 123 or any of the five text columns containing "123", while "abc" searches only the
            // text columns.
            if (int.TryParse(keyword, out id))
            {
                where = string.Format("(ID = {0}) Or (LoginName like '%{0}%') or (NickName like '%{0}%') or (Mobile like '%{0}%') or (EMail like '%{0}%') or (RegIp like '%{0}%')", keyword);
            }
            else
            {
                where = string.Format("(LoginName like '%{0}%') or (NickName like '%{0}%') or (Mobile like '%{0}%') or (EMail like '%{0}%') or (RegIp like '%{0}%')", keyword);
            }

            appendWhere(key: "", where: where);
        }

        /// <summary>
        /// 按密码过滤
        /// </summary>
        /// <param name="password"></param>
        public void filter4Password(string password)
        {
            // Exact match against the stored Password value as passed; no transformation is
            // applied here.
            appendStringWhere4Equal("Password", password);
        }

        /// <summary>
        /// 按DepartmentId过滤
        /// </summary>
        /// <param name="departmentId"></param>
        public void filter4DepartmentId(int departmentId)
        {
            // Exact match on the department that Register records from departmentId.
            appendIntWhere4Equal("DepartmentID", departmentId);
        }

        /// <summary>
        /// 按UserIDs筛选
        /// </summary>
        /// <param name="ids"></param>
        public void filter4Ids(string ids)
        {
            // The IDs arrive as one string and are passed unchanged to the inherited IN helper.
            appendIntWhere4In("ID", ids);
        }

        /// <summary>
        /// 按RegIP筛选
        /// </summary>
        /// <param name="ip"></param>
        public void filter4RegIP(string ip)
        {
            // Exact match on the registration IP that Register records.
            appendStringWhere4Equal("RegIP", ip);
        }

        /// <summary>
        /// 按RegTime时间范围过滤
        /// </summary>
        public void filter4RegTime(DateTime dtBegin, DateTime dtEnd)
        {
            // The start time is rounded down to the hour. For example, 09:45 begins at 09:00. The
            // end time keeps its milliseconds and is inclusive, so rows of the current second count.
            string where = string.Format("RegTime >= '{0}' And RegTime <= '{1}'", dtBegin.ToString("yyyy-MM-dd HH:00:00"), dtEnd.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            this.appendWhere(key: "", where: where);
        }

        /// <summary>
        /// Adds amount to ScoreBalance within the caller's transaction. A negative amount lowers
        /// it, but never below 0: then no row is updated and false is returned.
        /// </summary>
        public bool UpdateScoreBalance(int userId, decimal amount, ref SqlConnection conn, ref SqlTransaction tran)
        {
            // The increment and the balance check are done in SQL, so concurrent updates each
            // apply to the current stored value.
            string sql = string.Format(@"
Update {0} Set ScoreBalance=ScoreBalance+@Amount Where Id=@Id And ScoreBalance+@Amount>=0", _from);
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", userId));
            paras.Add(new SqlParameter("@Amount", amount));
            // With a stored ScoreBalance of 50, an amount of -80 gives -30, so the Where clause
            // excludes the row. An amount of -50 leaves 0 and is applied.
            return this.ExecuteSQLWithTrans(sql, paras.ToArray(), ref conn, ref tran);
        }
    }
}
