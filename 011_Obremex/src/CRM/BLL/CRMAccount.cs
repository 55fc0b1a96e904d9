/*
 * Credits money to an agent's account with a matching history record, and reads or edits account
 * rows by login name. AgentRebate and AgentRecharge look up the login name and current balance.
 * They then pass one connection and transaction by ref through the balance update and the history
 * insert, so both writes commit or roll back together. On failure they log, set msg and return
 * false.
 */
using System;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using Obremex.Framework.BLL;
using Obremex.Framework.Model;
using Obremex.CommonLib.App;

namespace Obremex.CRM.BLL
{
	/// <summary>
	/// Inherits the ID-based save, insert, delete and lookup methods and adds operations keyed by
	/// login name.
	/// </summary>
	public class CRMAccount : Dummy.CRMAccount
    {
		/// <summary>
		/// Adds amount to the agent's balance as an "Agent.Rebate" entry tied to bizId; returns
		/// true only after the commit.
		/// </summary>
		public static bool AgentRebate(int agentId,decimal amount,string bizId, out string msg)
		{
			bool result = false;
			System.Data.SqlClient.SqlTransaction tran = null;
			System.Data.SqlClient.SqlConnection conn = null;
			msg = "";
			try
			{
				var loginName = Framework.BLL.User.GetLoginName(agentId);
				// Read before the update through a separate DAL object, so this is the pre-change
				// balance, used only for the remark text.
				var balance = GetBalance(loginName);
				//插入用户交易记录表
				Obremex.CRM.DAL.CRMAccount dalAccount = new DAL.CRMAccount();
				// conn and tran start as null and are passed by ref; the history insert and the
				// Commit reuse whatever this call leaves in them.
				var billResult = dalAccount.updateBalanceWithTran(loginName, amount,ref conn, ref tran);
				if (!billResult) throw new Exception("更新账户余额失败");
				Obremex.CRM.Model.CRMMoneyHistory billModel = new Model.CRMMoneyHistory();
				billModel.Time = DateTime.Now;
				billModel.Amount = amount;
				billModel.BizCode = "Agent.Rebate";
				billModel.BizId = bizId;
				// Both figures are rounded to two places, e.g. amount 12.346 on balance 100 gives
				// 12.35 and 112.35.
				billModel.Remark = string.Format("返利{0}，返利后余额{1}",Math.Round(amount,2),Math.Round(balance+amount,2));
				billModel.Time = DateTime.Now;
				billModel.UserId = agentId;
				Obremex.CRM.DAL.CRMMoneyHistory dalBill = new DAL.CRMMoneyHistory();
				billResult = dalBill.insertWithTran(billModel,ref conn, ref tran);
				if (!billResult) throw new Exception("交易记录写入失败");
				// Reached only when both writes report success; any earlier throw goes to the
				// catch, which rolls back if a transaction was set.
				tran.Commit();
				result = true;
			}
			catch (Exception ex)
			{
				Log.OutputException(ex);
				if (tran != null)
				{
					tran.Rollback();
				}
				msg = ex.Message;
				result = false;
			}
			finally
			{
				// Runs on success and failure alike, disposing the transaction and closing the
				// connection whenever they were set.
				if (tran != null)
				{
					tran.Dispose();
				}
				if (conn != null)
				{
					conn.Close();
				}
			}
			return result;
		}
		/// <summary>
		/// Same flow as AgentRebate but with BizCode "Agent.Recharge", and the remark shows the
		/// amount and resulting balance without rounding.
		/// </summary>
		public static bool AgentRecharge(int agentId, decimal amount, string bizId, out string msg)
		{
            bool result = false;
            System.Data.SqlClient.SqlTransaction tran = null;
            System.Data.SqlClient.SqlConnection conn = null;
            msg = "";
            try
            {
                var loginName = Framework.BLL.User.GetLoginName(agentId);
                var balance = GetBalance(loginName);
                //插入用户交易记录表
                Obremex.CRM.DAL.CRMAccount dalAccount = new DAL.CRMAccount();
                var billResult = dalAccount.updateBalanceWithTran(loginName, amount,ref conn, ref tran);
                if (!billResult) throw new Exception("更新账户余额失败");
                Obremex.CRM.Model.CRMMoneyHistory billModel = new Model.CRMMoneyHistory();
                billModel.Time = DateTime.Now;
                billModel.Amount = amount;
                billModel.BizCode = "Agent.Recharge";
                billModel.BizId = bizId;
                billModel.Remark = string.Format("充值{0}，充值后余额{1}",amount,balance+amount);
                billModel.Time = DateTime.Now;
                billModel.UserId = agentId;
                Obremex.CRM.DAL.CRMMoneyHistory dalBill = new DAL.CRMMoneyHistory();
                billResult = dalBill.insertWithTran(billModel,ref conn, ref tran);
                if (!billResult) throw new Exception("交易记录写入失败");
                tran.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (tran != null) 
                {
                    tran.Rollback();
                }
                msg = ex.Message;
                result = false;
            }
            finally
            {
                if (tran != null) 
                { 
                    tran.Dispose(); 
                }
                if (conn != null) 
                { 
                    conn.Close(); 
                }
            }
            return result;
		}
		public static Obremex.CRM.Model.CRMAccount getModel(string loginName)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			dal.filter4LoginName(loginName);
			return dal.GetModel();
		}
		public static decimal GetBalance(string loginName)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			dal.filter4LoginName(loginName);
			var model = dal.GetModel();
			// A login name with no account reads as a zero balance rather than an error.
			if(model == null) return 0.0m;
			return model.Balance;
		}
        public static bool IsExist(string loginName)
        {
            Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
            dal.filter4LoginName(loginName);
            return dal.HasRecord();
        }
        public static bool UpdateInfo(Obremex.CRM.Model.CRMAccount model)
        {
            Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
            // Only the nickname, Alipay account, mobile and QQ are passed, keyed by LoginName;
            // other fields such as Balance are not sent.
            return dal.updateInfo(model.LoginName, model.NickName, model.AlipayAccount, model.Mobile, model.QQ);
        }
    }
}
