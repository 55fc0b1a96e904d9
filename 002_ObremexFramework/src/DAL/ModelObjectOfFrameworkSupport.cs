/*
 * Configures the concrete DAL classes that the business layer creates. Their constructors fix the
 * sort order after the base constructor has set the table name. Extra filter4 methods add string
 * or int equality conditions on business-key columns. Filters and order are kept on the instance,
 * so each must be set before GetModel or GetModels runs.
 */
using System.Data.SqlClient;

using Obremex.CommonLib;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Utility;

using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    /// <summary>
    /// DAL：ModuleScript
    /// </summary>
    public class ModuleScript : Dummy.ModuleScript
    {
        /// <summary>
        /// 重载初始化查询语句
        /// </summary>
        public ModuleScript()
        {
            // This runs after the base constructor has set _from, so every read through this class
            // is sorted by [Order] descending. For example, rows with Order 3, 1 and 2 come back
            // as 3, 2, 1.
            base.appendOrder("[Order] desc");
        }
        
        /// <summary>
        /// 组装筛选条件CategoryNumber
        /// </summary>
        public void filter4CategoryNumber(string categoryNumber)
        {
            this.appendStringWhere4Equal("CategoryNumber", categoryNumber);
        }
        /// <summary>
        /// 组装筛选条件ModuleKey
        /// </summary>
        public void filter4ModuleKey(string number)
        {
            this.appendStringWhere4Equal("ModuleKey", number);
        }
    }

    /// <summary>
    /// DAL：OEMProduct
    /// </summary>
    public class OEMProduct : Dummy.OEMProduct
    {
        /// <summary>
        /// 重载初始化查询语句
        /// </summary>
        public OEMProduct()
        {
            // This class uses setOrder, where ModuleScript uses appendOrder. ExpiredDate is given
            // with no direction, which in an SQL ORDER BY means ascending, so the earliest expiry
            // comes first.
            base.setOrder("ExpiredDate");
        }
        
        /// <summary>
        /// 组装筛选条件ProductNumber
        /// </summary>
        public void filter4ProductNumber(string productNumber)
        {
            // An equality filter on ProductNumber, used alone by getModels(string) and together
            // with the serial number filter by getModel.
            this.appendStringWhere4Equal("ProductNumber", productNumber);
        }
        /// <summary>
        /// 组装筛选条件SerialNumber
        /// </summary>
        public void filter4SerialNumber(string serialNumber)
        {
            // BLL.OEMProduct.getModel calls this after filter4ProductNumber on the same instance.
            this.appendStringWhere4Equal("SerialNumber", serialNumber);
        }
        /// <summary>
        /// 组装筛选条件UserId
        /// </summary>
        public void filter4UserId(int userId)
        {
          // Uses the int form of the equality filter because UserId is read as an int.
          this.appendIntWhere4Equal("UserId", userId);
        }
    }
}
