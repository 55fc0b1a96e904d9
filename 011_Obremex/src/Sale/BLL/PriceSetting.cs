/*
 * Finds price settings by product, serial, period and usage, and creates callback settings on
 * demand. RequestCallbackModel links the lookups: it needs a Base setting for the product and
 * serial, looks for a setting that matches all six request keys, and when none exists it clones
 * the base, fills in the request values, inserts it, reads it back and saves it. Every query uses
 * its own DAL.PriceSetting with its filters applied before the read.
 */
using System;
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 价格政策（家庭版、基础版、。。）
    /// </summary>
    public class PriceSetting : Dummy.PriceSetting
    {
        public static List<Model.PriceSetting> getModels(string productNumber,string serialNumber,string usage )
        {
            DAL.PriceSetting dao = new DAL.PriceSetting();
            dao.filter4ProductNumber(productNumber);
            dao.filter4SerialNumber(serialNumber);
            dao.filter4Usage(usage);
            return dao.GetModels();
        }
        public static Model.PriceSetting getModel(string productNumber, string serialNumber, string periodNumber)
        {
            DAL.PriceSetting dao = new DAL.PriceSetting();
            dao.filter4ProductNumber(productNumber);
            dao.filter4SerialNumber(serialNumber);
            dao.filter4PeriodNumber(periodNumber);
            return dao.GetModel();
        }

        /// <summary>
        /// 根据 productNumber和serialNumber获取基础价格。与用户填写的共同决定成交价格。
        /// </summary>
        /// <param name="productNumber"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public static Model.PriceSetting getBasicModel(string productNumber, string serialNumber)
        {
            DAL.PriceSetting dao = new DAL.PriceSetting();
            dao.filter4ProductNumber(productNumber);
            dao.filter4SerialNumber(serialNumber);
            // Only the setting whose Usage is "Base" serves as the base price for a product and
            // serial.
            dao.filter4Usage("Base");
            return dao.GetModel();
        }

        /// <summary>
        /// 获取当前请求对应的model,如果获取不到，则新建一个，并返回
        /// </summary>
        public static Model.PriceSetting  RequestCallbackModel(string productNumber, string serialNumber, string periodNumber, int periodCount, int onlineCount, int bindCount, decimal price)
        {
            var modelBase = getBasicModel(productNumber, serialNumber);
            // With no base setting, nothing can be derived, so null is returned and nothing is
            // written.
            if (modelBase == null)
            {
                return null;
            }

            // A match needs product, serial, period number, period count, online count and bind
            // count all equal; an existing match keeps its stored price, and the price argument is
            // not applied to it.
            var model = getModel(productNumber, serialNumber, periodNumber, periodCount, onlineCount, bindCount);
            if (model == null)
            {
                // The new setting starts from the base and then takes the request's counts, period
                // number and price, sort order 99 and Usage "Callback"; its Name carries the
                // creation time.
                model = modelBase.Clone();
                model.BindCount = bindCount;
                model.OnlineCount = onlineCount;
                model.PeriodCount = periodCount;
                model.PeriodNumber = periodNumber;
                model.Description = "自动创建";
                model.Name = "自动创建" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                model.Order = 99;
                model.Price = price;
                model.Usage = "Callback";
                
                if (!Sale.BLL.PriceSetting.Insert(model))
                {
                    return null;
                }
                // Reading back by the same six keys returns the stored row, so the Save below
                // works on that row and not on the in-memory clone.
                model = getModel(productNumber, serialNumber, periodNumber, periodCount, onlineCount, bindCount);
                if (model == null)
                {
                    return null;
                }

            }
            // Null comes back whenever this final Save fails, including for a setting found
            // without an insert.
            if (Sale.BLL.PriceSetting.Save(model))
            {
                return model;
            }
            else
            {
                return null;
            }
        }

        public static Model.PriceSetting getModel(string productNumber, string serialNumber, string periodNumber, int periodCount, int onlineCount,int bindCount)
        {
            DAL.PriceSetting dao = new DAL.PriceSetting();
            dao.filter4ProductNumber(productNumber);
            dao.filter4SerialNumber(serialNumber);
            dao.filter4PeriodNumber(periodNumber);
            dao.filter4PeriodCount(periodCount);
            dao.filter4OnlineCount(onlineCount);
            dao.filter4BindCount(bindCount);
            return dao.GetModel();
        }


        /// <summary>
        /// Only the product filter applies here; Order.getModels uses this overload to collect
        /// every setting of a product.
        /// </summary>
        public static List<Model.PriceSetting> getModels(string productNumber)
        {
            DAL.PriceSetting dao = new DAL.PriceSetting();
            dao.filter4ProductNumber(productNumber);
            return dao.GetModels();
        }
    }
}
