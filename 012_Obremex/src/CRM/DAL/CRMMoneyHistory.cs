/*
 * Reads and writes a user's money-history rows, ordered newest first, with whole-day date bounds
 * and a business-code filter. insertWithTran adds one record on the caller's connection and
 * transaction rather than its own.
 */
using System;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL
{
    public class CRMMoneyHistory : Dummy.CRMMoneyHistory
    {
        public CRMMoneyHistory()
        {
            setOrder("Time Desc"); //按照记录时间倒序
        }

        public void filter4UserId(int userId)
        {
            appendIntWhere4Equal("UserId", userId);
        }
        public void filter4StartDate(DateTime dtStart)
        {
            // Only the day of dtStart counts. Combined with filter4EndDate, the range runs from
            // midnight of the start day to 23:59:59 of the end day.
            string s = string.Format("Time >= '{0} 00:00:00'", dtStart.ToString("yyyy-MM-dd"));
            appendWhere("", s);
        }

        public void filter4EndDate(DateTime dtEnd)
        {
            string s = string.Format("Time <= '{0} 23:59:59'", dtEnd.ToString("yyyy-MM-dd"));
            appendWhere("", s);

        }
        public void filter4BizCode(string bizCode)
        {
            appendStringWhere4Equal("BizCode", bizCode);
        }

        #region 事务带入
        /// <summary>
        /// 带入事务的。添加
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool insertWithTran(Model.CRMMoneyHistory entity, ref SqlConnection conn, ref SqlTransaction tran)
        {
            string sql = string.Format(@"
Insert Into {0}(UserId,BizCode,BizId,Amount,Time,Remark) Values(@UserId,@BizCode,@BizId,@Amount,@Time,@Remark)", this._from);
            // The inherited Model2SqlParam must supply the six parameters named in the values
            // list.
            SqlParameter[] parms = Model2SqlParam(entity);
            return ExecuteSQLWithTrans(sql, parms, ref conn, ref tran );
        }

        #endregion
    }
}
