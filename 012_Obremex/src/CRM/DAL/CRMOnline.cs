/*
 * Tracks online sessions keyed by token. It refreshes a session's last active time, deletes it,
 * filters sessions for queries, and purges sessions of a product that have been idle or logged in
 * too long. Updates and deletes find their row by Token. ClearDeadConnection judges staleness by
 * the LastActiveTime that updateActiveTime keeps current.
 */
using System;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.CRM.DAL
{
    public class CRMOnline : Dummy.CRMOnline
    {
        public CRMOnline()
        {

        }

        #region 方法

        public bool updateActiveTime(string token)
        {
            // Stamps the current time on every row with that token. A session that is not
            // refreshed this way is eventually removed by ClearDeadConnection.
            string sql = string.Format("Update {0} Set LastActiveTime=@LastActiveTime Where Token=@Token", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@LastActiveTime",System.DateTime.Now),
                new SqlParameter("@Token",token)
            };
            return Execute(sql, parms);
        }
        public bool delete(string token)
        {
            string sql = string.Format("Delete {0} Where Token=@Token", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@Token",token)
            };
            return Execute(sql, parms);
        }

        public void filter4LoginName(string loginName)
        {
            appendStringWhere4Like("LoginName", loginName, LikeMode.BOTH);
        }

        public void filter4IP(string ip)
        {
            appendStringWhere4Equal("LoginIp", ip);
        }

        public void filter4ProductCode(string productCode)
        {
            // This uses a LIKE match, unlike ClearDeadConnection, which requires the exact product
            // code.
            appendStringWhere4Like("ProductCode", productCode, LikeMode.LEFT);
        }

        public void filter4Token(string token)
        {
            appendStringWhere4Equal("Token", token);
        }
        #endregion

        /// <summary>
        /// 清理死亡连接
        /// </summary>
        /// <param name="activeHour">活动时间</param>
        /// <param name="loginDay">登录时间</param>
        /// <returns></returns>
        public bool ClearDeadConnection(string productCode,int activeHour, int loginDay)
        {
            // A row is deleted if either limit is passed. With activeHour 2 and loginDay 1, a
            // session idle for more than two hours, or logged in more than a day ago, is removed
            // even if it is still active.
            string sql = string.Format("Delete {0} Where ProductCode=@ProductCode And (LastActiveTime < @LastActiveTime Or LoginTime < @LoginTime)", _from);
            SqlParameter[] parms =
            {
                new SqlParameter("@ProductCode", productCode),
                new SqlParameter("@LastActiveTime",  DateTime.Now.AddHours(-activeHour).ToString("yyyy-MM-dd HH:mm:ss")),
                new SqlParameter("@LoginTime", DateTime.Now.AddDays(-loginDay).ToString("yyyy-MM-dd HH:mm:ss"))
            };
            return Execute(sql, parms);
        }


    }
}
