/*
 * Adds login-name and business-time filters to trade order queries and inserts one trade order row
 * on a connection and transaction that the caller supplies.
 */
using System;
using Obremex.CommonLib.Architecture;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL
{
    public class CRMTradeOrder : Obremex.CRM.DAL.Dummy.CRMTradeOrder
    {
        public CRMTradeOrder()
            : base()
        {

        }

        public void filter4LoginName(string loginName)
        {
            this.appendStringWhere4Equal("LoginName", loginName);
        }

        public void filter4BizTime(DateTime dtBegin,DateTime dtEnd)
        {
            // Times of day in the inputs are dropped: the begin date is pinned to 00:00:00 and the
            // end date to 23:59:59, so passing the same day twice selects that whole day.
            string filter = string.Format("BizTime >= '{0}' And BizTime <= '{1}'",
                dtBegin.ToString("yyyy-MM-dd 00:00:00"),
                dtEnd.ToString("yyyy-MM-dd 23:59:59"));
            this.appendWhere("", filter);
        }

        public bool insertWithTran(Obremex.CRM.Model.CRMTradeOrder entity,SqlConnection conn,SqlTransaction tran)
        {
            // ID is not in the column list, so the entity's ID is not written by this insert.
            string strInsert = string.Format(@"
Insert Into {0}(LoginName,FromName,FromId,BizTime,OpUserId,OpTime,BizAmount,SettleAmount,BalanceAmount,Remark,Status) 
Values(@LoginName,@FromName,@FromId,@BizTime,@OpUserId,@OpTime,@BizAmount,@SettleAmount,@BalanceAmount,@Remark,@Status)",_from);

            SqlParameter[] parms = Model2SqlParam(entity);

            return this.ExecuteSQLWithTrans(strInsert, parms, ref conn, ref tran);
        }
    }
}
