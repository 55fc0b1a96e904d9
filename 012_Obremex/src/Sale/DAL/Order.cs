/*
 * Extends the generated Order access with filters, a newest-first sort and status or remark
 * updates. Some filters write SQL text directly instead of using parameters.
 */
using Obremex.CommonLib.Architecture.DAL;
using Obremex.Sale.DAL.Dummy;
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace Obremex.Sale.DAL
{
    public class Order : Dummy.Order
    {
        public Order():base()
        {
            this.setOrder("OrderTime DESC");
        }

        public void filter4LoginName(string loginName)
        {
            this.appendStringWhere4Like("LoginName", loginName, LikeMode.StartWith);
        }
        public void filter4Number(string number)
        {
            this.appendStringWhere4Like("Number", number, LikeMode.StartWith);
        }
        public void filter4Status(string status)
        {
            this.appendStringWhere4Equal("Status", status);
        }


        public void filter4PriceSettingIds(string ids)
        {
            // Trims each comma-separated piece and keeps only those int.TryParse accepts. For
            // example, " 3, x,7 " becomes "3,7" and gives PriceSettingId In (3,7). A null input is
            // treated as empty.
            string safeIds = string.Join(",", (ids ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));
            // If no id survives, no order can match (an empty "In ()" is rejected by SQL Server).
            string sql = safeIds.Length == 0 ? "1 = 0" : string.Format("PriceSettingId In ({0})", safeIds);
            this.appendWhere("", sql);
        }
        public void filter4OrderTime(DateTime? dtBegin, DateTime? dtEnd)
        {
            if (dtBegin.HasValue)
            {
                // The ISO 8601 pattern with T and invariant culture make the literal independent
                // of the local culture and of SQL Server's date format setting. Both bounds are
                // inclusive, and either one can be omitted.
                this.appendWhere("", string.Format("OrderTime >= '{0}'", dtBegin.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)));
            }
            if (dtEnd.HasValue)
            {
                this.appendWhere("", string.Format("OrderTime <= '{0}'", dtEnd.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)));
            }
        }
        public void filter4NeedInvoice(bool IsNeedInvoice)
        {
            // The bool maps to 1 or 0, which this code compares with an integer condition.
            this.appendIntWhere4Equal("IsNeedInvoice", IsNeedInvoice ? 1 : 0);
        }
        public void filter4NeedExpress(bool IsNeedExpress)
        {
            this.appendIntWhere4Equal("IsNeedExpress", IsNeedExpress ? 1 : 0);
        }

        public bool setStatus(string number, string status)
        {
            string sql = string.Format("Update {0} Set Status=@Status Where Number=@Number", this._from);
            // A null argument becomes an empty string, so the statement always receives a value
            // for both parameters.
            SqlParameter[] paramList = new SqlParameter[] { new SqlParameter("@Status", status ?? ""), new SqlParameter("@Number", number ?? "") };
            return this.Execute(sql, paramList);
        }

        public bool setRemark(int id, string text)
        {
            // The id is an int, so formatting it into the text yields only digits and an optional
            // minus sign, while the remark goes in as a parameter.
            string sql = string.Format("Update {0} Set Remark=@Remark Where Id={1}", this._from, id);
            SqlParameter[] paramList = new SqlParameter[] { new SqlParameter("@Remark", text ?? "") };
            return this.Execute(sql, paramList);
        }
                
        public bool setStatusWithTran(int id, string status,ref SqlConnection conn,ref SqlTransaction tran)
        {
            // Doubling single quotes keeps the status inside its quoted literal. A null status
            // formats as nothing, so the column is set to an empty string.
            string safeStatus = status == null ? null : status.Replace("'", "''");
            string sql = string.Format("Update {0} Set Status='{1}' Where Id={2}", this._from, safeStatus,id);
            // Runs on the connection and transaction the caller passes by reference.
            return this.ExecuteSQLWithTransNoParam(sql, ref conn,ref tran);
        }


    }
}
