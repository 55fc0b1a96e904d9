/*
 * Trade-order lookups by login name and business time, plus Recharge. Recharge saves an order
 * through the inherited Save and then adds its SettleAmount to the user's account balance.
 */
using Obremex.CRM.BLL.Dummy;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System;
using System.Collections.Generic;

namespace Obremex.CRM.BLL
{
    public class CRMTradeOrder : Dummy.CRMTradeOrder
    {
        public CRMTradeOrder() { }


        public static List<Model.CRMTradeOrder> getTradeOrderByLoginName(string loginName)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            dal.filter4LoginName(loginName);

            return dal.GetModels();
        }

        public static List<Model.CRMTradeOrder> getTradeOrderList(string loginName, DateTime? dtBegin = null, DateTime? dtEnd = null)
        {
            DAL.CRMTradeOrder dal = new DAL.CRMTradeOrder();
            if (!string.IsNullOrEmpty(loginName))
                dal.filter4LoginName(loginName);

            // The range applies only when both ends are given. A begin without an end, or the
            // reverse, adds no date condition.
            if (dtBegin.HasValue && dtEnd.HasValue)
                dal.filter4BizTime(dtBegin.Value, dtEnd.Value);
            return dal.GetModels();
        }


        /// <summary>
        /// 订单充值
        /// </summary>
        public static bool Recharge(Model.CRMTradeOrder model)
        {
            // UpdateAccountBalance runs only when Save returns true, and the result is true only
            // if both calls succeed.
            return Save(model) && Framework.BLL.User.UpdateAccountBalance(model.LoginName, model.SettleAmount);
        }
    }
}
