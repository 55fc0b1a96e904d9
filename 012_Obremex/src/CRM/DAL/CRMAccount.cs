/*
 * Extends the base account data access class with two account-specific writes, both keyed by
 * LoginName. One changes the balance inside a caller's open connection and transaction. The other
 * updates the contact fields. Each write builds its parameter array with a helper whose parameter
 * names match the placeholders in its SQL text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;
using System.Data.Common;

namespace Obremex.CRM.DAL
{
    public class CRMAccount:Dummy.CRMAccount
    {
        public CRMAccount() { }

        protected SqlParameter[] SqlParamBalance(string loginName, decimal amount)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@LoginName", loginName));
            paramlist.Add(new SqlParameter("@Amount", amount));
            return paramlist.ToArray();
        }

        protected SqlParameter[] SqlParamInfo(string loginName, string nickName, string alipayAccount, string mobile, string qq)
        {
            List<SqlParameter> paramlist = new List<SqlParameter>();
            paramlist.Add(new SqlParameter("@LoginName", loginName));
            paramlist.Add(new SqlParameter("@NickName", nickName));
            paramlist.Add(new SqlParameter("@AlipayAccount", alipayAccount));
            paramlist.Add(new SqlParameter("@Mobile", mobile));
            paramlist.Add(new SqlParameter("@QQ", qq));
            return paramlist.ToArray();
        }

        public void filter4LoginName(string loginName)
        {
            appendStringWhere4Equal("LoginName", loginName);
        }

        public bool updateBalanceWithTran(string loginName, decimal amount, ref SqlConnection conn, ref SqlTransaction tran)
        {
            // Balance is incremented in SQL rather than read and rewritten, so a negative amount
            // lowers it: a Balance of 50 with @Amount -20 leaves 30. The table name comes from
            // _from, which the base constructor sets to CRMAccount.
            string sql = string.Format("Update {0} Set Balance=Balance+@Amount Where LoginName=@LoginName", _from);
            SqlParameter[] spl = SqlParamBalance(loginName, amount);
            return ExecuteSQLWithTrans(sql, spl, ref conn, ref tran);
        }

        public bool updateInfo(string loginName, string nickName, string alipayAccount, string mobile, string qq)
        {
            // Balance and Point are left untouched. Only the four contact fields change, in every
            // row whose LoginName matches.
            string sql = string.Format("Update {0} Set NickName=@NickName, AlipayAccount=@AlipayAccount, Mobile=@Mobile, QQ=@QQ Where LoginName=@LoginName", _from);
            SqlParameter[] spl = SqlParamInfo(loginName, nickName, alipayAccount, mobile, qq);
            return Execute(sql, spl);
        }

    }
}
