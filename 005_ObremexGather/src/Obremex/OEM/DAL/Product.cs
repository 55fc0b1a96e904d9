/*
 * Adds equality conditions on product columns to the inherited query filter. Callers add one or
 * more of them before fetching models, as the BLL Product does.
 */
using System;
using System.Data.SqlClient;
using Obremex.Framework.DAL;

namespace Obremex.OEM.DAL
{
    public class Product : Dummy.Product
    {
        public Product()
            : base() { }

        /// <summary> 条码值 </summary>
        public void filter4ProductNumber(String productNumber) {

            this.appendStringWhere4Equal("ProductNumber", productNumber);
        }
        /// <summary> 条码值 </summary>
        public void filter4SerialNumber(String serialNumber) {

            this.appendStringWhere4Equal("SerialNumber", serialNumber);
        }

        public void filter4UserId(int userId)
        {

            // Matches on the integer UserId column, not on a string value.
            this.appendIntWhere4Equal("UserId", userId);
        }
    }
}
