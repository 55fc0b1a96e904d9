/*
 * Narrows queries on CRMSoftDog rows, ordered by PostTime newest first, by product code prefix,
 * hardware ID, machine code, posting date range, enabled state and order number, each call adding
 * one condition to the query.
 */
using System;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;

namespace Obremex.CRM.DAL
{
    public class CRMSoftDog : Obremex.CRM.DAL.Dummy.CRMSoftDog
    {
        public CRMSoftDog()
        {
            this.setOrder("PostTime desc");
        }

        public void filter4LikeProductCode(string productCode)
        {
            this.appendStringWhere4Like("ProductCode", productCode, LikeMode.RightLike);
        }

        public void filter4HardwareId(string hardwareId)
        {
            this.appendStringWhere4Equal("HardwareId", hardwareId);
        }

        public void filter4MachineCode(string machineCode)
        {
            this.appendStringWhere4Equal("MachineCode", machineCode);
        }

        public void filter4DateArea(DateTime? dtBegin, DateTime? dtEnd)
        {
            // A missing bound falls back to a fixed far-past or far-future day, so null leaves
            // that side open; the end runs to 23:59:59 so the whole last day is included.
            string filter = string.Format("PostTime >= '{0} 00:00:00' And PostTime <= '{1} 23:59:59'",
                dtBegin.HasValue ? dtBegin.Value.ToString("yyyy-MM-dd"):"2001-01-01" ,
                dtEnd.HasValue? dtEnd.Value.ToString("yyyy-MM-dd") : "2500-01-01");

            this.appendWhere("",filter);
        }
        public void filter4Enable(bool enable)
        {
            // The column holds the inverse flag: enable true matches Disable 0, and false matches
            // Disable 1.
            this.appendIntWhere4Equal("Disable", enable ? 0 : 1);
        }

        public void filter4OrderNumber(string orderNumber, bool isLike)
        {
            if (isLike)
            {
                this.appendStringWhere4Like("OrderNumber", orderNumber, LikeMode.FullLike);
            }
            else
            {
                this.appendStringWhere4Equal("OrderNumber", orderNumber);
            }
        }
    }
}
