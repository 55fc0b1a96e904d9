/*
 * Business-layer logic for license records: each static method builds its own CRM.DAL.CRMLicense
 * query, sets filters and ordering on it, and returns one model, a list or a yes/no. bindLicense
 * ties the pieces together. It logs the user in by MD5 password hash and keeps the user's
 * currently valid licenses for a product. It then returns a code already stored in
 * CRMLicenseBindLog or, failing that, RSA-encrypts the license data and logs the binding. The
 * AddTime methods change expiry dates after clearing that bind log, and the TXB methods write a
 * license change, a score history row and a balance deduction in one SQL transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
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
    /// <summary>
    /// Every method is static and creates a fresh DAL instance, so no query state carries over from
    /// one call to the next.
    /// </summary>
    public class CRMLicense : Dummy.CRMLicense
    {

        #region 构造函数
        
        public CRMLicense()
        { }
        
	    #endregion

        #region 验证用户的有效性

        /// <summary>
        /// True when at least one enabled license matches the user, the product id and the agent id
        /// together; the ExpireDate order does not change the answer.
        /// </summary>
        public static bool hasLicense(int userId, int productId,int agentId)
        {
            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4ProductId(productId);
            dal.filter4Enable(true);
            dal.filter4AgentId(agentId);
            dal.setOrder("ExpireDate DESC");

            return dal.HasRecord();
        }
        
        /// <summary>
        /// Same check keyed by product and module code strings; the product code goes through
        /// filter4ProductCode here, while several getLicense overloads below use
        /// filter4LikeProductCode.
        /// </summary>
        public static bool hasLicense(int userId, string productCode,string moduleCode)
        {
            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4ProductCode(productCode);
            dal.filter4Enable(true);
            dal.filter4ModuleCode(moduleCode);
            dal.setOrder("ExpireDate DESC");
            
            return dal.HasRecord();
        }
        
        #endregion

        #region 获取License
        
        /// <summary>
        /// Returns one enabled license matching user, serial code and module code, with the product
        /// code passed to filter4LikeProductCode; no order is set, so GetModel decides which row
        /// comes back when several match.
        /// </summary>
        public static Model.CRMLicense getLicense(int userId, string productCode, string serialCode, string moduleCode)
        {
            CRM.DAL.CRMLicense dal=new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4LikeProductCode(productCode);
            dal.filter4SerialCode(serialCode);
            dal.filter4ModuleCode(moduleCode);
            dal.filter4Enable(true);

            return dal.GetModel();
        }

        public static Model.CRMLicense getLicense(string loginName, string productCode, string serialCode, string moduleCode)
        {
            // An unknown login name gives null, the same result as no matching license, so a
            // caller cannot tell the two apart.
            Framework.Model.User modelUser = Framework.BLL.User.getModelByLoginName(loginName);
            if (modelUser == null) return null;

            return getLicense(modelUser.ID, productCode, serialCode, moduleCode);
        }

        /// <summary>
        /// Enabled licenses whose product code passes filter4LikeProductCode; both batch AddTime
        /// overloads use this to choose the licenses they extend.
        /// </summary>
        public static List<Model.CRMLicense> getLicense(int userId, string productCode)
        {
            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4LikeProductCode(productCode);
            dal.filter4Enable(true);

            return dal.GetModels();
        }

        /// <summary>
        /// 获取一个用户的 License
        /// 如果 isLike 为 true 产品类型必需为特定的几种：如 CRM 上面的几个产品，WinMPOS 系列的产品
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="productCode"></param>
        /// <param name="isLike"></param>
        /// <returns></returns>
        public static List<Model.CRMLicense> getLicense(string loginName, string productCode,bool isLike=true)
        {
            Framework.Model.User modelUser = Framework.BLL.User.getModelByLoginName(loginName);
            // An unknown login yields an empty list rather than null, like the other
            // list-returning overloads.
            if (modelUser == null) return new List<Model.CRMLicense>();

            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            // Unlike the other user lookups in this class, this one filters through
            // filter4LicenseUserId.
            dal.filter4LicenseUserId(modelUser.ID);

            // isLike defaults to true and chooses between filter4LikeProductCode and
            // filter4ProductCode.
            if(isLike)
                dal.filter4LikeProductCode(productCode);
            else
                dal.filter4ProductCode(productCode);

            dal.filter4Enable(true);

            return dal.GetModels();
        }

         /// <summary>
        /// 获取一个用户的 License
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static List<Model.CRMLicense> getLicense(int userId, int productId)
        {
            // The ExpireDate DESC order matters to bindLicense: its fallback branch encrypts only
            // the first license that passes its checks, which by this order is the one expiring
            // last.
            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4ProductId(productId);
            dal.filter4Enable(true);
            dal.setOrder("ExpireDate DESC");

            return dal.GetModels();
        }

        public static List<Model.CRMLicense> getLicenseByLoginName(string loginName, string pwdmd5)
        {
            // LoginByMd5 checks the password hash; a failed login gives an empty list.
            Framework.Model.User modelUser = Framework.BLL.User.LoginByMd5(loginName, pwdmd5);
            if (modelUser == null) return new List<Model.CRMLicense>();

            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(modelUser.ID);
            dal.filter4Enable(true);
            dal.setOrder("ExpireDate DESC");

            return dal.GetModels();
        }

        /// <summary>
        /// Login-checked variant limited to one product code through filter4ProductCode; no order
        /// is set.
        /// </summary>
        public static List<Model.CRMLicense> getLicenseByLoginName(string loginName, string pwdmd5,string productCode)
        {
            Framework.Model.User modelUser = Framework.BLL.User.LoginByMd5(loginName, pwdmd5);
            if (modelUser == null) return new List<Model.CRMLicense>();

            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(modelUser.ID);
            dal.filter4ProductCode(productCode);
            dal.filter4Enable(true);

            return dal.GetModels();
        }

        public static List<Model.CRMLicense> getAllLicenseByLoginName(string loginName, string pwdmd5)
        {
            Framework.Model.User modelUser = Framework.BLL.User.LoginByMd5(loginName, pwdmd5);
            if (modelUser == null) return new List<Model.CRMLicense>();

            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(modelUser.ID);
            // Uses filter4Disable(false) instead of filter4Enable(true) and sets no order.
            dal.filter4Disable(false);

            return dal.GetModels();
        }

        public static List<Model.CRMLicense> getLicense(int userId)
        {
            CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4UserId(userId);
            dal.filter4Enable(true);
            dal.setOrder("ExpireDate DESC");

            return dal.GetModels();
        }

        #endregion

        #region 绑定

        /// <summary>
        /// Returns an encrypted license code for one machine and product, or an empty string on any
        /// failure: missing login or hash, failed login, unknown product, no enabled license, none
        /// passing the date and serial checks, or a failed bind log insert.
        /// </summary>
        public static string bindLicense(string loginName,string pwdmd5, string orgType, string orgCode, string machineCode, int productId,string ip,string version,string serialNumber)
        {
            string license = "";
            // Both credentials must be non-empty before LoginByMd5 is tried.
            if (string.IsNullOrEmpty(loginName)) return "";
            if (string.IsNullOrEmpty(pwdmd5)) return "";

            Framework.Model.User modelUser = Framework.BLL.User.LoginByMd5(loginName, pwdmd5);
            if (modelUser == null) return "";

            // The product must exist because its Number is used for the stored-code lookup, the
            // fallback encryption and the bind log.
            Sale.Model.Product modelProduct = Sale.BLL.Dummy.Product.GetModel(productId);
            if (modelProduct == null) return "";

            List<Model.CRMLicense> lstLicense = getLicense(modelUser.ID, productId);
            if (lstLicense.Count == 0)
            {
                return "";
            }

            List<Model.CRMLicense> toBindLicense = new List<Model.CRMLicense>();
            List<RSAData> rsaDatas = new List<RSAData>();

            #region 产生需要加密的License
            // A license is kept only if it is not disabled, has taken effect and has not expired.
            // When a serial number is given, it must also match the serial: through an OEM record
            // for agent-bound licenses, otherwise the license's own SerialNumber. Kept licenses
            // enter rsaDatas and toBindLicense in the same order.
            foreach (Model.CRMLicense license1 in lstLicense)
            {
                // 下面判断该记录是否符合要求
                if (license1.Disable == 1) continue;
                // Both date bounds are strict: a license whose EffectDate or ExpireDate equals the
                // current time is skipped.
                if (DateTime.Now <= license1.EffectDate) continue;
                if (DateTime.Now >= license1.ExpireDate) continue;

                // 增加序列号的判断，序列号有两种类型，一个是本公司发行的序列号，与本身的 License 五对一，一个是代理商发行的
                if(!string.IsNullOrEmpty(serialNumber))
                {
                    // 如果改授权是代理商进行绑定的，则需要判断序列
                    if (license1.AgentUserId > 0)
                    {
                        // 代理商获取授权，必需由代理商发行的序列
                        Framework.Model.OEMProduct modelOEM = Framework.BLL.OEMProduct.getModel(license1.ProductCode, serialNumber);
                        // For agent-bound licenses the serial must resolve to an OEM product
                        // record whose SerialNumber equals the given serial and whose
                        // ProductNumber equals the license's ProductCode.
                        if (modelOEM == null) continue;
                        if (modelOEM.SerialNumber != serialNumber) continue;

                        // 代理商的 产品代号 必需要与 产品授权的产品代码一致
                        if (modelOEM.ProductNumber != license1.ProductCode) continue;
                    }
                    else
                    {
                        // 非代理授权
                        if (license1.SerialNumber != serialNumber) continue;
                    }
                }

                // 下面新建一个 RSAData ，并放入一个集合中
                RSAData rsaData = new RSAData();
                // The machine code comes from the caller and the other fields from the license, so
                // every license in the batch is encrypted for the same machine.
                rsaData.ProductCode = license1.ProductCode;
                rsaData.MachineCode = machineCode;
                rsaData.SerialNumber = license1.SerialNumber;
                rsaData.ModuleCode = license1.ModuleNumber;
                rsaData.ExpireDate = license1.ExpireDate;
                rsaDatas.Add(rsaData);

                toBindLicense.Add(license1);
            }
            #endregion

            // No license survived the checks, so nothing is encrypted or logged.
            if (rsaDatas.Count == 0)
            {
                return "";
            }

            // 2012-3-10 考虑到绑定之前先判断一下
            // 之前是否有数据可用 CRMLicenseBindLog
            // 有的话，则不需要重新加密
            // 查找对应
            license = CRMLicenseBindLog.getLicenseCode(loginName, machineCode, modelProduct.Number, serialNumber);
            // A code already logged for this login, machine, product number and serial is returned
            // unchanged, with no new encryption and no new log row; this lookup only runs once at
            // least one license has passed the checks above.
            if (!string.IsNullOrEmpty(license))
            {
                return license;
            }

            // Versions "1" and "2" encrypt the whole list; any other value, including null or
            // empty, encrypts a single license.
            if (version == "1")
            {
                license = RSA.EncrytV1(rsaDatas);
            }
            else if (version == "2")
            {
                license = RSA.EncrytV2(rsaDatas);
            }
            else
            {
                // 生成 License
                Model.CRMLicense s = toBindLicense[0];
                // The fallback uses the product's Number plus the first kept license; with two
                // kept licenses, the one with the later ExpireDate supplies the module number and
                // date, given the order from getLicense(userId, productId).
                license = RSA.Encryt(modelProduct.Number, machineCode, s.ModuleNumber, s.ExpireDate);
            }

            // 执行绑定之后的处理
            // 1. 绑定记录 BIND_LOG 写入机器码，绑定时间，绑定用户，绑定的产品

            Model.CRMLicenseBindLog bindLog = new Model.CRMLicenseBindLog();
            // The log row stores the produced code so that getLicenseCode can return it on a later
            // call with the same login, machine, product number and serial.
            bindLog.UserId = modelUser.ID;
            bindLog.ProductId = productId;
            bindLog.LicenseCode = license;
            bindLog.MachineCode = machineCode;
            bindLog.OrgMCCode = orgCode;
            bindLog.OrgMCType = orgType;
            bindLog.OpIp = ip;
            bindLog.OpMan = modelUser.LoginName;
            bindLog.OpTime = DateTime.Now;
            bindLog.ProductCode = modelProduct.Number;
            bindLog.SerialNumber = serialNumber;
            bindLog.Remark = "";

            // The code is returned only if the log row is saved; a failed insert gives an empty
            // string even though a code was produced.
            if (CRMLicenseBindLog.Insert(bindLog))
            {
                Log.OutputInfo(string.Format("用户:{0} 产品:{1} 系列:{2} 绑定硬件类型:{3} 绑定硬件码:{4} 绑定IP:{5}", modelUser.LoginName, modelProduct.Number,serialNumber, orgType, orgCode, ip));

                return license;
            }
            else
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        /// 获取一个 License 对象根据订单编号
        /// </summary>
        /// <returns></returns>
        public static Model.CRMLicense getLicense(string orderNumber)
        {

            // A null or empty order number returns null without querying.
            if (string.IsNullOrEmpty(orderNumber)) return null;

            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4OrderNumber(orderNumber, false);
            return dal.GetModel();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="orderFrom"></param>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        public static List<Model.CRMLicense> getLicense(string orderFrom, DateTime? dtBegin, DateTime? dtEnd, int maxCount = 100)
        {
            // Licenses from one order source with a begin date inside dtBegin..dtEnd, newest
            // EffectDate first, capped at maxCount rows.
            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            dal.filter4OrderFrom(orderFrom);
            dal.filter4BeginDateArea(dtBegin, dtEnd);
            dal.setOrder("EffectDate DESC");
            dal.setTopCount(maxCount);

            return dal.GetModels();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <param name="categoryId"></param>
        /// <param name="orderNumber"></param>
        /// <param name="productId">产品ID</param>
        /// <param name="serialNumber">系列号</param>
        /// <param name="moduleCode">模块号</param>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        public static List<Model.CRMLicense> getLicense(string keyword, DateTime? dtBegin, DateTime? dtEnd, int? categoryId, string orderNumber, int? productId, string serialNumber = "", string moduleCode = "", int maxCount = 100, int agentId = -1)
        {
            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            // The row cap is placed in the SELECT clause, so the default of 100 selects "Top 100
            // *". Arguments left null, empty or non-positive, including the default agentId of -1,
            // add no filter.
            dal.setSelect(string.Format("Top {0} *", maxCount));
            dal.setOrder("EffectDate DESC");

            // The keyword is resolved to a string of user ids; when it matches no user, the method
            // returns an empty list at once instead of running the query without a user filter.
            if (!string.IsNullOrEmpty(keyword))
            {
                string userIds = Framework.BLL.User.getUserIds(keyword);
                if (!string.IsNullOrEmpty(userIds))
                    dal.filter4UserIds(userIds);
                else
                    return new List<Model.CRMLicense>();
            }

            if (dtBegin.HasValue)
                dal.filter4BeginDate(dtBegin.Value);

            if (dtEnd.HasValue)
                dal.filter4EndDate(dtEnd.Value);

            if (categoryId.HasValue)
                dal.filter4CategoryId(categoryId.Value);

            if (!string.IsNullOrEmpty(orderNumber))
                dal.filter4OrderNumber(orderNumber, true);

            // A zero or negative product id counts as no product filter.
            if (productId.HasValue && productId.Value > 0)
                dal.filter4ProductId(productId.Value);

            if (!string.IsNullOrEmpty(serialNumber))
                dal.filter4SerialCode(serialNumber);

            if (!string.IsNullOrEmpty(moduleCode))
                dal.filter4ModuleCode(moduleCode);
            
            // 授权后台管理增加授权归属过滤
            if (agentId > 0)
                dal.filter4AgentId(agentId);

            return dal.GetModels();
        }

        /// <summary>
        /// 禁用或使用授权
        /// </summary>
        /// <param name="licenseId"></param>
        /// <param name="disable"></param>
        /// <returns></returns>
        public static bool Disable(int licenseId, bool disable)
        {
            // Returns whatever the DAL Disable call reports; the disable flag is passed through
            // unchanged.
            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            if (dal.Disable(licenseId, disable))
                return true;

            return false;
        }

        /// <summary>
        /// 按批次增加使用日期
        /// </summary>
        /// <param name="userId">绑定识别的用户</param>
        /// <param name="productCode">绑定识别的产品</param>
        /// <param name="percentage">延长的百分比，空格分割符（1.1 1.2 1.3等等）</param>
        /// <returns></returns>
        public static bool AddTime(int userId, string productCode, double percentage,string remark)
        {
            // 1.  查找相关的 license
            List<Model.CRMLicense> lstLicense = getLicense(userId, productCode);
            // Returns false only when no enabled license matches. After that it returns true even
            // if individual updates throw, since each failure is logged and the loop moves on.
            if (lstLicense.Count == 0)
            {
                return false;
            }

            // 删除绑定
            CRMLicenseBindLog.Delete(userId, productCode);

            // By this point the bind log for the user and product has been cleared. bindLicense
            // returns a stored code before it encrypts, and the encrypted data carries ExpireDate,
            // so an old stored code would keep the old date.
            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();

            foreach (Model.CRMLicense license in lstLicense)
            {
                try
                {
                    // Dividing by 1 / percentage equals multiplying the remaining whole days by
                    // percentage, then truncating: 30 days left with percentage 2 adds 60 days,
                    // and with 0.5 adds 15. An expired license gives a negative value and a
                    // percentage of 0 gives 0, so neither is updated.
                    int days = (int)((license.ExpireDate - DateTime.Now).Days / (1 / percentage));
                    if (days > 0)
                    {
                        // The new remark is appended after a space, or used alone when the
                        // existing remark is empty.
                        dal.UpdateExpireDate(license.ID, license.ExpireDate.AddDays(days), string.IsNullOrEmpty(license.Remark) ? remark : license.Remark + " " + remark);
                    }
                }
                catch (Exception ex)
                {
                    Log.OutputError("AddTime failed. userId:" + userId.ToString());
                    Log.OutputException(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// 按照批次增加天数
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="productCode"></param>
        /// <param name="days"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static bool AddTime(int userId, string productCode, int days, string remark)
        {
            // 1.  查找相关的 license
            List<Model.CRMLicense> lstLicense = getLicense(userId, productCode);
            // Same return rule as the percentage overload: false only when nothing matches, true
            // afterwards even if some updates fail.
            if (lstLicense.Count == 0)
            {
                return false;
            }

            // 删除绑定
            CRMLicenseBindLog.Delete(userId, productCode);

            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();

            foreach (Model.CRMLicense license in lstLicense)
            {
                try
                {
                    // Every matched license gets the same days added with no check on the result;
                    // a negative days value shortens them.
                    dal.UpdateExpireDate(license.ID, license.ExpireDate.AddDays(days), string.IsNullOrEmpty(license.Remark) ? remark : license.Remark + " " + remark);
                }
                catch (Exception ex)
                {
                    Log.OutputError("AddTime failed. userId:" + userId.ToString());
                    Log.OutputException(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// 根据 LICID 增加使用天数
        /// </summary>
        /// <param name="licId"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static bool AddTime(int licId, int days, string remark)
        {
            // Loads the license by id; the bind log is cleared before the update is attempted, so
            // it stays cleared even if the update then fails.
            Model.CRMLicense modelLicense = Dummy.CRMLicense.GetModel(licId);
            if (modelLicense == null)
            {
                return false;
            }

            // 删除绑定
            CRMLicenseBindLog.Delete(modelLicense.UserId,modelLicense.ProductCode);

            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            try
            {
                // Unlike the batch overloads, a failed update here returns false.
                dal.UpdateExpireDate(licId, modelLicense.ExpireDate.AddDays(days), string.IsNullOrEmpty(modelLicense.Remark) ? remark : modelLicense.Remark + " " + remark);
            }
            catch (Exception ex)
            {
                Log.OutputError("AddTime failed. licId:" + licId.ToString());
                Log.OutputException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据LicId，增加在线数
        /// </summary>
        /// <param name="licId"></param>
        /// <param name="online"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static bool AddOnline(int licId, int online, string remark)
        {
            Model.CRMLicense modelLicense = Dummy.CRMLicense.GetModel(licId);
            if (modelLicense == null)
            {
                return false;
            }

            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            try
            {
                // The new count is the value just read plus online, written as an absolute number;
                // a negative online lowers it.
                dal.UpdateOnlineCount(licId, modelLicense.OnlineCount + online, string.IsNullOrEmpty(modelLicense.Remark) ? remark : modelLicense.Remark + " " + remark);
            }
            catch (Exception ex)
            {
                Log.OutputError("AddOnline failed. licId:" + licId.ToString());
                Log.OutputException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据LicId增加产品绑定数
        /// </summary>
        /// <param name="licId"></param>
        /// <param name="bindCount"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static bool AddBind(int licId, int bindCount, string remark)
        {
            Model.CRMLicense modelLicense = Dummy.CRMLicense.GetModel(licId);
            if (modelLicense == null)
            {
                return false;
            }

            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            try
            {
                // Same read-add-write pattern as AddOnline, applied to BindCount.
                dal.UpdateBindCount(licId, modelLicense.BindCount + bindCount, string.IsNullOrEmpty(modelLicense.Remark) ? remark : modelLicense.Remark + " " + remark);
            }
            catch (Exception ex)
            {
                Log.OutputError("AddBind failed. licId:" + licId.ToString());
                Log.OutputException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 用于 CRM 长期消费账户模式的 License 消费
        /// </summary>
        /// <param name="modelLicense"></param>
        /// <param name="amount"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool TXBConsume(Model.CRMLicense modelLicense, decimal amount, out string msg)
        {
            bool isSuccess = false;
            SqlTransaction sqlTrans = null;
            SqlConnection conn = null;
            msg = "";

            // 增加授权记录之前获取该用户的余额
            decimal balance = (decimal)Framework.BLL.User.GetScoreBalance(modelLicense.UserId);

            // The balance is read before the transaction and outside it; the remark's before and
            // after figures and the sufficiency check below both use that value.
            try
            {
                // 1. 增加授权
                int intLicId = new CRM.DAL.CRMLicense().insertWithTran(modelLicense, ref conn, ref sqlTrans);
                // conn and sqlTrans start null and are passed by ref through every write, so the
                // single commit at the end covers the license, history and balance writes
                // together.
                if (intLicId == -1)
                {
                    throw new Exception("授权记录写入失败");
                }

                // 2. 增加交易记录
                Model.CRMScoreHistory scoreHistory = new Model.CRMScoreHistory();
                // The history amount is negated: amount 5 with balance 12 records -5 and the
                // remark shows 12 before and 7 after.
                scoreHistory.Amount = -amount;
                scoreHistory.BizCode = "Consume";
                scoreHistory.BizId = intLicId;
                scoreHistory.Remark = string.Format("消费扣除{0}个, 扣除前{1}个，扣除后{2}个", amount, balance, balance - amount);
                scoreHistory.Time = DateTime.Now;
                scoreHistory.UserId = modelLicense.UserId;
                if (!new CRM.DAL.CRMScoreHistory().insertWithTran(scoreHistory, ref conn, ref sqlTrans))
                {
                    throw new Exception("交易记录写入失败");
                }

                // The shortfall check comes after two writes; throwing here rolls them back, so a
                // shortfall leaves no license or history row.
                if (balance - amount < 0)
                {
                    throw new Exception("账户余额不足");
                }

                // 3. 更新账户余额
                if (!new Framework.DAL.User().UpdateScoreBalance(modelLicense.UserId, -amount,ref conn, ref sqlTrans))
                {
                    throw new Exception("更新积分币失败");
                }

                // Commit is reached only when every step succeeded; any exception goes to the
                // catch, which rolls back if a transaction was assigned and returns the exception
                // message in msg.
                sqlTrans.Commit();
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (sqlTrans != null) sqlTrans.Rollback();
                msg = ex.Message;
                isSuccess = false;
            }
            finally
            {
                // Dispose and Close run on success and failure alike; either may still be null if
                // no DAL call assigned it.
                if (sqlTrans != null) sqlTrans.Dispose();
                if (conn != null) conn.Close();
            }

            return isSuccess;
        }

        /// <summary>
        /// 长帐户消费模式增加授权机器数量
        /// </summary>
        /// <param name="modelLicense"></param>
        /// <param name="bindCount"></param>
        /// <param name="remark"></param>
        /// <param name="amount"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool TXBAddBind(Model.CRMLicense modelLicense, int bindCount, string remark, decimal amount, out string msg)
        {
            bool isSuccess = false;
            SqlTransaction sqlTrans = null;
            SqlConnection conn = null;
            msg = "";

            // 更新授权之前获取该用户的余额
            decimal balance = (decimal)Framework.BLL.User.GetScoreBalance(modelLicense.UserId);

            try
            {
                // Same transaction pattern as TXBConsume, but the first write raises an existing
                // license's bind count to BindCount plus bindCount, and the history row's BizId is
                // that license's ID.
                isSuccess = new CRM.DAL.CRMLicense().UpdateBindCountWithTran(modelLicense.ID, modelLicense.BindCount + bindCount, string.IsNullOrEmpty(modelLicense.Remark) ? remark : modelLicense.Remark + " " + remark, ref conn, ref sqlTrans);
                if (!isSuccess)
                {
                    throw new Exception("增加绑定记录失败");
                }

                // 2. 增加交易记录
                Model.CRMScoreHistory scoreHistory = new Model.CRMScoreHistory();
                scoreHistory.Amount = -amount;
                scoreHistory.BizCode = "Consume";
                scoreHistory.BizId = modelLicense.ID;
                scoreHistory.Remark = string.Format("消费扣除{0}个, 扣除前{1}个，扣除后{2}个", amount, balance, balance - amount);
                scoreHistory.Time = DateTime.Now;
                scoreHistory.UserId = modelLicense.UserId;
                if (!new CRM.DAL.CRMScoreHistory().insertWithTran(scoreHistory, ref conn, ref sqlTrans))
                {
                    throw new Exception("交易记录写入失败");
                }

                // Here too the shortfall is found after the bind count and history writes, and the
                // rollback undoes both.
                if (balance - amount < 0)
                {
                    throw new Exception("账户余额不足");
                }

                // 3. 更新账户余额
                if (!new Framework.DAL.User().UpdateScoreBalance(modelLicense.UserId, -amount, ref conn, ref sqlTrans))
                {
                    throw new Exception("更新积分币失败");
                }

                sqlTrans.Commit();
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                if (sqlTrans != null) sqlTrans.Rollback();
                msg = ex.Message;
                isSuccess = false;
            }
            finally
            {
                if (sqlTrans != null) sqlTrans.Dispose();
                if (conn != null) conn.Close();
            }

            return isSuccess;
        }

        /// <summary>
        /// 简单修改一个 License 对象
        /// </summary>
        /// <param name="licId"></param>
        /// <param name="userId"></param>
        /// <param name="orderFrom"></param>
        /// <param name="orderNumber"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static bool Modify(int licId, int userId, string orderFrom, string orderNumber, string remark)
        {
            Obremex.CRM.DAL.CRMLicense dal = new CRM.DAL.CRMLicense();
            // Passes the fields straight to the DAL update and returns its result, with no checks
            // at this layer.
            return dal.Update(licId, userId, orderFrom, orderNumber, remark);
        }
    }
}
