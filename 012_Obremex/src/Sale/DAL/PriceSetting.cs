/*
 * Adds to the generated PriceSetting access a sort on Order and one filter for each lookup column.
 * The product, serial and period numbers and Usage are matched as strings, and the three counts as
 * integers. Each filter passes its column and value to a base where-builder.
 */
using Obremex.CommonLib.Architecture.DAL;
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class PriceSetting : Dummy.PriceSetting
    {
        public PriceSetting():base()
        {
            this.setOrder("[Order]");
        }
        public void filter4ProductNumber(string productNumber)
        {
            this.appendStringWhere4Equal("ProductNumber", productNumber);
        }
        public void filter4SerialNumber(string serialNumber)
        {
            this.appendStringWhere4Equal("SerialNumber", serialNumber);
        }
        public void filter4PeriodNumber(string periodNumber)
        {
            this.appendStringWhere4Equal("PeriodNumber", periodNumber);
        }
        public void filter4Usage(string usage)
        {
            this.appendStringWhere4Equal("Usage", usage);
        }
        /// <summary>
        /// Each count filter adds its own condition through the base integer helper.
        /// </summary>
        public void filter4PeriodCount(int count)
        {
            this.appendIntWhere4Equal("PeriodCount", count);
        }
        public void filter4OnlineCount(int count)
        {
            this.appendIntWhere4Equal("OnlineCount", count);
        }
        public void filter4BindCount(int count)
        {
            this.appendIntWhere4Equal("BindCount", count);
        }
    }
}
