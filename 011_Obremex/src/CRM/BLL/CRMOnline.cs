/*
 * Business-layer reads and writes for online-session rows. Each method creates a fresh
 * DAL.CRMOnline, sets conditions on it, and then fetches or writes. Lookups go by login name, IP,
 * product code or token. Pump refreshes a session's activity time only after confirming a row
 * exists, and BatchUpdate sends one UPDATE per model to ExecuteWithTran together.
 */
using Obremex.CRM.BLL.Dummy;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obremex.CRM.BLL
{
    public class CRMOnline : Dummy.CRMOnline
    {
        public CRMOnline() { }


        public static List<Model.CRMOnline> GetModels(string loginName, string ip, string productCode)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            dal.filter4LoginName(loginName);
            dal.filter4IP(ip);
            dal.filter4ProductCode(productCode);
            // The list comes back with the most recent LoginTime first.
            dal.appendOrder("LoginTime DESC");
            return dal.GetModels();
        }

        public static Model.CRMOnline GetModel(string loginName, string productCode)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            dal.filter4LoginName(loginName);
            dal.filter4ProductCode(productCode);
            return dal.GetModel();
        }

        public static Model.CRMOnline GetModel(string token)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            dal.filter4Token(token);
            return dal.GetModel();
        }

        public static bool Delete(string token)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            bool s = dal.delete(token);
            return s;
        }

        /// <summary>
        /// Returns 1 when no row matches the token, 0 when updateActiveTime succeeds, and -1 when
        /// it fails. The existence check runs first so that a missing session can be told apart
        /// from a failed write.
        /// </summary>
        public static int Pump(string token)
        {
            DAL.CRMOnline dal = new DAL.CRMOnline();
            dal.filter4Token(token);
            if (!dal.HasRecord())
            {
                return 1;   //未登录
            }
            else
            {
                if (dal.updateActiveTime(token))
                    return 0;   //更新成功 
                else
                    return -1;  //系统异常
            }
        }


        public static bool ClearDeadConnection(string productCode, int activeHour, int loginDay)
        {
            return new DAL.CRMOnline().ClearDeadConnection(productCode, activeHour, loginDay);
        }

        public static bool BatchUpdate(List<Model.CRMOnline> models)
        {
            ArrayList arSQL = new ArrayList();

            foreach (Model.CRMOnline model in models)
            {
                // Single quotes in the token are doubled, so ab'c is written as 'ab''c' inside the
                // literal, and a null token becomes an empty string. The time is written as
                // 24-hour text to the second.
                string sql = string.Format("UPDATE CRMOnline SET LastActiveTime='{0}' WHERE Token='{1}'", model.LastActiveTime.ToString("yyyy-MM-dd HH:mm:ss"), (model.Token ?? string.Empty).Replace("'", "''"));
                arSQL.Add(sql);
            }

            return new DAL.CRMOnline().ExecuteWithTran(arSQL);
        }
    }
}
