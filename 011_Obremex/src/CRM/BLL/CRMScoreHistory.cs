/*
 * Fetches score-history rows using only the conditions the caller supplies. A null user id or
 * date, or an empty business code, is skipped, so passing all of them empty reaches GetModels with
 * none of these filters set.
 */
using Obremex.CRM.BLL.Dummy;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System;
using System.Collections.Generic;

namespace Obremex.CRM.BLL
{
    public class CRMScoreHistory : Dummy.CRMScoreHistory
    {
        public CRMScoreHistory() { }

        public static List<Model.CRMScoreHistory> getModels(int? userId, DateTime? dtStart, DateTime? dtEnd, string bizCode)
        {
            DAL.CRMScoreHistory dal = new DAL.CRMScoreHistory();
            if (userId.HasValue)
                dal.filter4UserId(userId.Value);
            if (dtStart.HasValue)
                dal.filter4StartDate(dtStart.Value);
            if (dtEnd.HasValue)
                dal.filter4EndDate(dtEnd.Value);
            if (!string.IsNullOrEmpty(bizCode))
                dal.filter4BizCode(bizCode);

            return dal.GetModels();
        }
    }
}
