/*
 * Manages license rows. It copies a license into a new row, changes its expiry date, online and
 * bind counts, owner and order data, and switches it off. It also adds filters for queries by
 * user, agent, product, serial, module, order and dates. Clone pairs one of two insert statements
 * with the parameters from Model2SqlParamClone, which adds the order fields only when they are
 * set. The WithTran methods take the caller's connection and transaction by reference and run
 * their statements on them, so that work shares the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.CRM.DAL
{
    public class CRMLicense : Dummy.CRMLicense
    {
        public CRMLicense()
        {
        }

        #region 私有方法

        protected  SqlParameter[] Model2SqlParamClone(Model.CRMLicense model)
        {
            // Always adds @ID plus the nineteen columns shared by both insert statements in Clone.
            // @ID itself appears in neither statement.
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(new SqlParameter("@ID", model.ID));
            paramList.Add(new SqlParameter("@UserId", model.UserId));
            paramList.Add(new SqlParameter("@AgentUserId", model.AgentUserId));
            paramList.Add(new SqlParameter("@ProductId", model.ProductId));
            paramList.Add(new SqlParameter("@ProductCode", model.ProductCode));
            paramList.Add(new SqlParameter("@ProductName", model.ProductName));
            paramList.Add(new SqlParameter("@SerialNumber", model.SerialNumber));
            paramList.Add(new SqlParameter("@SerialName", model.SerialName));
            paramList.Add(new SqlParameter("@PeriodNumber", model.PeriodNumber));
            paramList.Add(new SqlParameter("@PeriodName", model.PeriodName));
            paramList.Add(new SqlParameter("@ModuleName", model.ModuleName));
            paramList.Add(new SqlParameter("@ModuleNumber", model.ModuleNumber));
            paramList.Add(new SqlParameter("@PeriodCount", model.PeriodCount));
            paramList.Add(new SqlParameter("@EffectDate", model.EffectDate));
            paramList.Add(new SqlParameter("@ExpireDate", model.ExpireDate));
            paramList.Add(new SqlParameter("@OnlineCount", model.OnlineCount));
            paramList.Add(new SqlParameter("@BindCount", model.BindCount));
            paramList.Add(new SqlParameter("@Disable", model.Disable));
            paramList.Add(new SqlParameter("@Status", model.Status));
            paramList.Add(new SqlParameter("@Remark", model.Remark));

            // The order fields are added only when non-empty, so the list lines up with the insert
            // Clone picks. An empty OrderNumber selects the statement that names neither order
            // column.
            if(!string.IsNullOrEmpty(model.OrderFrom))
                paramList.Add(new SqlParameter("@OrderFrom", model.OrderFrom));
            if (!string.IsNullOrEmpty(model.OrderNumber))
                paramList.Add(new SqlParameter("@OrderNumber", model.OrderNumber));

            return paramList.ToArray();
        }
        #endregion

        #region 方法
        public bool Clone(Model.CRMLicense model)
        {

            string sql = "";
            // The choice rests on OrderNumber alone. The second statement also names @OrderFrom,
            // which is supplied only when OrderFrom is non-empty, so a license with an order
            // number needs an order source as well.
            if (string.IsNullOrEmpty(model.OrderNumber))
            {
                // OrderFrom and OrderNumber are left out of the column list, so this statement
                // sets no value for them.
                sql = string.Format(@"
Insert Into {0}(UserId,AgentUserId,ProductId,ProductCode,ProductName,SerialNumber,SerialName,PeriodNumber,PeriodName,ModuleName,ModuleNumber,PeriodCount,EffectDate,ExpireDate,OnlineCount,BindCount,Disable,Status,Remark) 
Values(@UserId,@AgentUserId,@ProductId,@ProductCode,@ProductName,@SerialNumber,@SerialName,@PeriodNumber,@PeriodName,@ModuleName,@ModuleNumber,@PeriodCount,@EffectDate,@ExpireDate,@OnlineCount,@BindCount,@Disable,@Status,@Remark)", this._from);
            }
            else
            {
                sql = string.Format(@"
Insert Into {0}(UserId,AgentUserId,ProductId,ProductCode,ProductName,SerialNumber,SerialName,PeriodNumber,PeriodName,ModuleName,ModuleNumber,PeriodCount,EffectDate,ExpireDate,OnlineCount,BindCount,OrderFrom,OrderNumber,Disable,Status,Remark) 
Values(@UserId,@AgentUserId,@ProductId,@ProductCode,@ProductName,@SerialNumber,@SerialName,@PeriodNumber,@PeriodName,@ModuleName,@ModuleNumber,@PeriodCount,@EffectDate,@ExpireDate,@OnlineCount,@BindCount,@OrderFrom,@OrderNumber,@Disable,@Status,@Remark)", this._from);
            }
            SqlParameter[] parms = Model2SqlParamClone(model);


            return Execute(sql, parms);
        }

        /// <summary>
        /// 设置到期时间
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="dtExpireDate"></param>
        /// <returns></returns>
        public bool UpdateExpireDate(int userId,string productCode,DateTime dtExpireDate,string remark)
        {
            // The match uses user and product code together. Every row for that user with exactly
            // that product code gets the same expiry and remark.
            string sql = string.Format("Update {0} Set ExpireDate=@ExpireDate, Remark=@Remark Where UserId=@UserId And ProductCode=@ProductCode",_from);
            SqlParameter[] parms =
            {
                new SqlParameter("@ExpireDate", dtExpireDate.ToString("yyyy-MM-dd 23:59:59")),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@UserId", userId),
                new SqlParameter("@ProductCode", productCode ?? "")
            };
            return Execute(sql, parms);
        }


        /// <summary>
        /// 设置到期时间
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dtExpireDate"></param>
        /// <returns></returns>
        public bool UpdateExpireDate(int id, DateTime dtExpireDate, string remark)
        {
            string sql = string.Format("Update {0} Set ExpireDate=@ExpireDate, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@ExpireDate", dtExpireDate.ToString("yyyy-MM-dd 23:59:59")),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@Id", id)
            };
            return Execute(sql, parms);
        }

        public bool UpdateOnlineCount(int id, int onlineCount, string remark)
        {
            // Remark is always rewritten along with the count, so a caller that wants to keep the
            // old remark must pass it back in.
            string sql = string.Format("Update {0} Set OnlineCount=@OnlineCount, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@OnlineCount", onlineCount),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@Id", id)
            };
            return Execute(sql, parms);
        }

        public bool UpdateBindCount(int id, int bindCount, string remark)
        {
            // Like UpdateOnlineCount, this also overwrites Remark. UpdateBindCountWithTran runs
            // the same statement on a caller's transaction.
            string sql = string.Format("Update {0} Set BindCount=@BindCount, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@BindCount", bindCount),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@Id", id)
            };
            return Execute(sql, parms);
        }

        public bool Update(int licId, int userId, string orderFrom, string orderNumber, string remark)
        {
            // Moves the license to another user and replaces its order source and number. Null
            // order values are stored as empty strings, not as NULL.
            string sql = string.Format("Update {0} Set userId=@UserId, orderFrom=@OrderFrom, orderNumber=@OrderNumber, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@UserId", userId),
                new SqlParameter("@OrderFrom", orderFrom ?? ""),
                new SqlParameter("@OrderNumber", orderNumber ?? ""),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@Id", licId)
            };
            return Execute(sql, parms);
        }

        public void filter4UserId(int userId)
        {
            appendIntWhere4Equal("UserId", userId);
        }

        public void filter4AgentId(int agentId)
        {
            appendIntWhere4Equal("AgentUserId", agentId);
        }

        /// <summary>
        /// This is the same condition as filter4UserId; both compare the UserId column.
        /// </summary>
        public void filter4LicenseUserId(int userId)
        {
            appendIntWhere4Equal("UserId", userId);
        }

        public void filter4UserIds(string userIds)
        {
            // userIds is passed as a single string for an IN list, laid out however
            // appendIntWhere4In expects.
            appendIntWhere4In("UserId", userIds);
        }


        public void filter4OrderNumber(string orderNumber, bool isLike)
        {
            // isLike chooses a LIKE match with LikeMode.BOTH over an exact match on OrderNumber.
            if (isLike)
                appendStringWhere4Like("OrderNumber", orderNumber, LikeMode.BOTH);
            else
                appendStringWhere4Equal("OrderNumber", orderNumber);
        }

        public void filter4ProductCode(string productCode)
        {
            appendStringWhere4Equal("ProductCode", productCode);
        }
        public void filter4OrderFrom(string orderFrom)
        {
            appendStringWhere4Equal("OrderFrom", orderFrom);
        }

        public void filter4LikeProductCode(string productCode)
        {
            appendStringWhere4Like("ProductCode", productCode, LikeMode.LEFT);
        }

        public void filter4Enable(bool enable)
        {
            // The filter also requires that the license has not yet expired, checked against the
            // clock when the filter is added. With enable false, the result is licenses that are
            // disabled but still unexpired, not every license outside the enabled set.
            appendIntWhere4Equal("Disable", enable ? 0 : 1);
            appendWhere("",
                string.Format("ExpireDate > '{0}'", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        public void filter4Disable(bool enable)
        {
            // true selects rows with Disable = 1 and false selects rows with 0. Unlike
            // filter4Enable, the expiry date is not checked.
            appendIntWhere4Equal("Disable", enable ? 1 : 0);
        }

        public void filter4ProductId(int productId)
        {
            appendIntWhere4Equal("ProductId", productId);

        }

        public void filter4SerialCode(string serialCode)
        {
            appendStringWhere4Equal("SerialNumber", serialCode);

        }

        public void filter4ModuleCode(string moduleCode)
        {
            appendStringWhere4Equal("ModuleNumber", moduleCode);
        }

        public void filter4Modules(string modules)
        {
            appendStringWhere4In("ModuleNumber", modules);
        }

        public void filter4BeginDate(DateTime dtBegin)
        {
            // This sets a lower bound only: licenses that take effect at or after midnight of
            // dtBegin's day.
            string s = string.Format("EffectDate >= '{0} 00:00:00'", dtBegin.ToString("yyyy-MM-dd"));
            appendWhere("", s);
        }

        public void filter4BeginDateArea(DateTime? dtBegin, DateTime? dtEnd)
        {
            // Both ends cover whole days, and a missing bound falls back to a fixed far-off date
            // so the range is open on that side. Even with both bounds null the condition still
            // applies, so rows whose EffectDate is NULL are dropped.
            string s = string.Format("EffectDate >= '{0} 00:00:00' And EffectDate <= '{1} 23:59:59'", 
                dtBegin.HasValue?dtBegin.Value.ToString("yyyy-MM-dd"):"2001-01-01",

                dtEnd.HasValue ? dtEnd.Value.ToString("yyyy-MM-dd") : "2500-01-01"
                
                );
            appendWhere("", s);
        }

        public void filter4EndDate(DateTime dtEnd)
        {
            // This sets an upper bound only: licenses that expire by 23:59:59 of dtEnd's day.
            string s = string.Format("ExpireDate <= '{0} 23:59:59'", dtEnd.ToString("yyyy-MM-dd"));
            appendWhere("", s);

        }

        public void filter4BeginRealDate(DateTime dtBegin)
        {
            // Matches EffectDate exactly to the millisecond; filter4EndRealDate does the same for
            // ExpireDate.
            string s = string.Format("EffectDate = '{0}'", dtBegin.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            appendWhere("", s);

        }

        public void filter4EndRealDate(DateTime dtEnd)
        {
            string s = string.Format("ExpireDate = '{0}'", dtEnd.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            appendWhere("", s);

        }

        public void filter4CategoryId(int categoryId)
        {
            appendIntWhere4Equal("CategoryId", categoryId);
        }

        public void filter4OnlineCount(int onlineCount)
        {
            appendIntWhere4Equal("OnlineCount", onlineCount);
        }
        #endregion

        #region 封停

        public bool Disable(int licenseId, bool disable)
        {
            // Writes the flag as 1 or 0, the encoding that filter4Enable and filter4Disable test.
            // Here the table is named directly rather than through _from.
            string sql = string.Format("Update CRMLicense Set Disable = {0} Where ID = {1}", disable ? 1 : 0, licenseId);
            return Execute(sql);
        }
        #endregion

        #region 事务带入

        /// <summary>
        /// 带入事务的。添加
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int insertWithTran(Model.CRMLicense entity, ref SqlConnection conn, ref SqlTransaction tran)
        {
            // The trailing select @@identity returns the last identity value generated on this
            // connection, which here comes from the insert just made.
            string sql = string.Format(@"
Insert Into {0}(UserId,AgentUserId,ProductId,ProductCode,ProductName,SerialNumber,SerialName,PeriodNumber,PeriodName,ModuleName,ModuleNumber,PeriodCount,EffectDate,ExpireDate,OnlineCount,BindCount,OrderFrom,OrderNumber,Disable,Status,Remark) 
Values(@UserId,@AgentUserId,@ProductId,@ProductCode,@ProductName,@SerialNumber,@SerialName,@PeriodNumber,@PeriodName,@ModuleName,@ModuleNumber,@PeriodCount,@EffectDate,@ExpireDate,@OnlineCount,@BindCount,@OrderFrom,@OrderNumber,@Disable,@Status,@Remark); select @@identity;", this._from);
            // Unlike Clone, this uses the inherited Model2SqlParam, and the statement always lists
            // @OrderFrom and @OrderNumber. That helper therefore has to supply all twenty-one
            // named parameters.
            SqlParameter[] parms = Model2SqlParam(entity);
            object o = ExecuteScalarWithTrans(ref conn, ref tran, sql, parms);
            // A null scalar gives -1. Otherwise the value is read back through its text, so an
            // identity of 42 returns 42.
            if (o != null)
                return int.Parse(o.ToString());
            return -1;
        }

        /// <summary>
        /// 带入事务的。修改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bindCount"></param>
        /// <param name="remark"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool UpdateBindCountWithTran(int id,int bindCount,string remark, ref SqlConnection conn, ref SqlTransaction tran)
        {
            string sql = string.Format("Update {0} Set BindCount=@BindCount, Remark=@Remark Where Id=@Id", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@BindCount", bindCount),
                new SqlParameter("@Remark", remark ?? ""),
                new SqlParameter("@Id", id)
            };
            // Runs on the caller's connection and transaction, which are passed straight through
            // by reference.
            return ExecuteSQLWithTrans(sql, parms, ref conn, ref tran);
        }
        #endregion
    }
}
