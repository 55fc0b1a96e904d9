/*
 * Queries money history rows through CRM.DAL.CRMMoneyHistory: getModels applies only the filters
 * whose arguments are present, and GetRebate and GetConsume each sum the Amount column for one
 * user and one fixed business code.
 */
using System;
using System.Collections.Generic;
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Configurations;
using Obremex.CommonLib.App.XML;
using Obremex.CommonLib.App.Offline;
using Obremex.CRM.Model;
using Obremex.CRM.Model.Dummy;
using Obremex.CRM.BLL.Utility;
using Obremex.CommonLib.App.Cryptography;
using Obremex.Framework.Model;

namespace Obremex.CRM.BLL
{
    public class CRMMoneyHistory : Dummy.CRMMoneyHistory
    {

        #region 构造函数

        public CRMMoneyHistory()
        { }

        #endregion

        #region 获取交易记录
        public static List<Model.CRMMoneyHistory> getModels(int? userId, DateTime? dtStart, DateTime? dtEnd,string bizCode)
        {
            // A null userId or date and an empty bizCode add no filter, so a call with all four
            // empty queries with no filter at all.
            Obremex.CRM.DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            if(userId.HasValue)
                dal.filter4UserId(userId.Value);
            if (dtStart.HasValue)
                dal.filter4StartDate(dtStart.Value);
            if (dtEnd.HasValue)
                dal.filter4EndDate(dtEnd.Value);
            if (!string.IsNullOrEmpty(bizCode))
                dal.filter4BizCode(bizCode);

            return dal.GetModels();
        }

        /// <summary>
        /// 获取代理返利金额
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static decimal GetRebate(int userId)
        {
            Obremex.CRM.DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            dal.filter4UserId(userId);
            dal.filter4BizCode("Agent.Rebate");
            // Sums Amount over the user's rows with BizCode "Agent.Rebate"; GetConsume below does
            // the same for "Agent.Consume".
            return dal.GetSum("Amount");
        }

        public static decimal GetConsume(int userId)
        {
            Obremex.CRM.DAL.CRMMoneyHistory dal = new DAL.CRMMoneyHistory();
            dal.filter4UserId(userId);
            dal.filter4BizCode("Agent.Consume");
            return dal.GetSum("Amount");
        }
        #endregion
    }
}
