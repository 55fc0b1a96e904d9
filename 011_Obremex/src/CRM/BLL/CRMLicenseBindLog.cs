/*
 * Reads and deletes license bind log rows, each call building its own CRM.DAL.CRMLicenseBindLog
 * query. CRMLicense.bindLicense calls getLicenseCode before encrypting, to reuse the newest code
 * logged for a login, machine, product and serial. The AddTime methods call Delete to clear a
 * user's rows for a product.
 */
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
    public class CRMLicenseBindLog : Dummy.CRMLicenseBindLog
    {

        #region 构造函数
        
        public CRMLicenseBindLog()
        { }
        
	    #endregion

        #region 获取硬件码对应的 License 加密数据
        
        public static string getLicenseCode(string loginName,string machinceCode,string productCode,string serialNumber="")
        {
            CRM.DAL.CRMLicenseBindLog dal = new CRM.DAL.CRMLicenseBindLog();
            dal.filter4LoginName(loginName);
            dal.filter4MachineCode(machinceCode);
            dal.filter4ProductCode(productCode);
            dal.filter4SerialNumber(serialNumber);
            dal.setOrder("OpTime DESC");

            // With OpTime DESC the newest matching row is returned; no match yields an empty
            // string, which bindLicense treats as no stored code.
            Model.CRMLicenseBindLog modelBindLog = dal.GetModel();
            if (modelBindLog == null)
            {
                return "";
            }

            return modelBindLog.LicenseCode;
        }

        #endregion

        #region 删除绑定记录

        public static bool Delete(int userId, string productCode)
        {
            CRM.DAL.CRMLicenseBindLog dal = new CRM.DAL.CRMLicenseBindLog();

            // Deletion goes by user id and product code, while the lookups in this class filter by
            // login name.
            return dal.delete(userId, productCode);
        }
        #endregion

        #region 获取已经绑定的数量
        /// <summary>
        /// 获取已经绑定的机器数量
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static int GetBindedCount(string loginName, string productCode)
        {
            CRM.DAL.CRMLicenseBindLog dal = new CRM.DAL.CRMLicenseBindLog();
            dal.filter4LoginName(loginName);
            dal.filter4ProductCode(productCode);
            // Counts every log row matching the login and product; no order or serial filter is
            // applied.
            int count = dal.GetCount();
            return count;
        }
        #endregion

        #region 获取已经绑定的数量列表

        public static List<Model.CRMLicenseBindLog> getBindedLog(string loginName)
        {
            CRM.DAL.CRMLicenseBindLog dal = new CRM.DAL.CRMLicenseBindLog();
            dal.filter4LoginName(loginName);
            dal.setOrder("OpTime DESC");

            // All of the login's bind rows across products, newest first.
            return dal.GetModels();
        }
        #endregion

    }
}
