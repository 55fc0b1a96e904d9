/*
 * Reads enabled dongle records through DAL.CRMSoftDog. Queries go either by a date range, or by
 * product code pattern, hardware id, machine code and an optional order number with a row cap.
 * Every query here adds filter4Enable(true) before fetching, and each call uses its own DAL
 * instance.
 */
using Obremex.CRM.BLL.Dummy;
using Obremex.CRM.DAL;
using Obremex.CRM.Model;
using System;
using System.Collections.Generic;

namespace Obremex.CRM.BLL
{
    public class CRMSoftDog : Dummy.CRMSoftDog
    {
        public CRMSoftDog() { }


        public static List<Model.CRMSoftDog> getModels(DateTime dtBegin, DateTime dtEnd)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            dal.filter4DateArea(dtBegin, dtEnd);
            dal.filter4Enable(true);

            return dal.GetModels();
        }


        /// <summary>
        /// Only enabled dongles are returned, matched on the product code pattern, hardware id,
        /// machine code and the order number when one is given, and capped at top rows.
        /// </summary>
        public static List<Model.CRMSoftDog> getModels(int top, string productCode, string softDogId, string machineCode, string orderNumber)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            dal.setTopCount(top);
            // productCode, softDogId and machineCode are passed on even when null or empty; only
            // orderNumber is guarded.
            dal.filter4LikeProductCode(productCode);
            dal.filter4HardwareId(softDogId);
            dal.filter4MachineCode(machineCode);
            if (!string.IsNullOrEmpty(orderNumber))
                dal.filter4OrderNumber(orderNumber, false);
            dal.filter4Enable(true);

            return dal.GetModels();
        }

        /// <summary>
        /// Applies the same cap and filters as the list overload above, but ends with GetModel and
        /// returns a single model instead of a list.
        /// </summary>
        public static Model.CRMSoftDog getModel(int top, string productCode, string softDogId, string machineCode, string orderNumber)
        {
            DAL.CRMSoftDog dal = new DAL.CRMSoftDog();
            dal.setTopCount(top);
            dal.filter4LikeProductCode(productCode);
            dal.filter4HardwareId(softDogId);
            dal.filter4MachineCode(machineCode);
            if (!string.IsNullOrEmpty(orderNumber))
                dal.filter4OrderNumber(orderNumber, false);
            dal.filter4Enable(true);

            return dal.GetModel();
        }
    }
}
