/*
 * Builds filtered queries and transactional inserts for score change history rows. The constructor
 * orders results newest first, and each filter4 method adds one condition on user, business code
 * or a day-bounded time window. insertWithTran writes one record inside a connection and
 * transaction that the caller supplies.
 */
using System;
using Obremex.CommonLib.Architecture;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL
{
    /// <summary>
    /// 积分历史变动表
    /// </summary>
    public class CRMScoreHistory : Obremex.CRM.DAL.Dummy.CRMScoreHistory
    {
        public CRMScoreHistory()
        {
            this.setOrder("Time desc");
        }

        public void filter4UserId(int userId)
        {
            this.appendIntWhere4Equal("UserId", userId);
        }
        public void filter4StartDate(DateTime dtStart)
        {
            // Only the date part of dtStart is kept and paired with midnight, so a start at 15:30
            // still matches rows from the beginning of that day.
            string strStart = string.Format("Time >= '{0} 00:00:00'", dtStart.ToString("yyyy-MM-dd"));
            this.appendWhere("", strStart); 
        }
        public void filter4EndDate(DateTime dtEnd)
        {
            string strEnd = string.Format("Time <= '{0} 23:59:59'", dtEnd.ToString("yyyy-MM-dd"));
            this.appendWhere("", strEnd); 
        }
        public void filter4BizCode(string bizCode)
        {
            this.appendStringWhere4Equal("BizCode", bizCode);
        }

        public bool insertWithTran(Obremex.CRM.Model.CRMScoreHistory entity, ref SqlConnection conn,ref SqlTransaction tran)
        {
            string strInsert = string.Format(@"
Insert Into {0}(UserId,BizCode,BizId,Amount,Time,Remark) Values(@UserId,@BizCode,@BizId,@Amount,@Time,@Remark)",_from);

            SqlParameter[] parms = Model2SqlParam(entity);
            return this.ExecuteSQLWithTrans(strInsert, parms, ref conn, ref tran);
        }

    }
}
