using System;
using Obremex.CommonLib.Extension;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Query;

namespace Obremex.OEM.Model.Dummy
{
    /// <summary>
    /// Binary serialization stores the compiler-generated backing fields of these properties, so
    /// renaming a property changes the stored field names. UserId and ExpiredDate are value types:
    /// when unset they hold 0 and DateTime.MinValue rather than null. Every string field may be
    /// null.
    /// </summary>
    [Serializable]
    public class Product : ModelObject
    {
        #region Model
        /// <summary>
        /// ProductName
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// ProductNumber
        /// </summary>
        public string ProductNumber { get; set; }
        /// <summary>
        /// SerialNumber
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// UrlWebSite
        /// </summary>
        public string UrlWebSite { get; set; }
        /// <summary>
        /// UrlBuy
        /// </summary>
        public string UrlBuy { get; set; }
        /// <summary>
        /// UserId
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// ExpiredDate
        /// </summary>
        public DateTime ExpiredDate { get; set; }
        /// <summary>
        /// Custom1
        /// </summary>
        public string Custom1 { get; set; }
        /// <summary>
        /// Custom2
        /// </summary>
        public string Custom2 { get; set; }
        /// <summary>
        /// Custom3
        /// </summary>
        public string Custom3 { get; set; }
        /// <summary>
        /// Remark
        /// </summary>
        public string Remark { get; set; }
        #endregion
    }
}
