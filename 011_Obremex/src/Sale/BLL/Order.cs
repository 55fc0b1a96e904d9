/*
 * Order queries and updates on top of the inherited CRUD: lookup by number, status and remark
 * setters, and a filtered listing. getModels stacks its filters on one DAL.Order. When a product
 * number is given, it first asks PriceSetting for that product's settings and then filters orders
 * by their IDs.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 订单
    /// </summary>
    public class Order : Dummy.Order
    {
        public static Model.Order getModel(string number)
        {
            DAL.Order dao = new DAL.Order();
            dao.filter4Number(number);
            return dao.GetModel();
        }

        public static bool setStatus(string number, string status)
        {
            // Status is changed by order number, while setRemark below addresses the order by ID.
            return (new DAL.Order()).setStatus(number, status);
        }

        public static bool setRemark(int id, string text)
        {
            return new DAL.Order().setRemark(id, text);
        }
        /// <summary>
        /// 获取一批订单
        /// </summary>
        /// <param name="number">订单编码（模糊）</param>
        /// <param name="loginName">下单人（模糊）</param>
        /// <param name="dtBegin">首单时间始</param>
        /// <param name="dtEnd">首单时间止</param>
        /// <param name="productNumber">产品编码：根据物料编码过滤订单，（模糊）</param>
        /// <param name="isNeedInvoice"></param>
        /// <param name="isNeedExpress"></param>
        /// <param name="count">返回条数</param>
        /// <returns></returns>
        public static List<Model.Order> getModels(string number, string loginName,
            string status, DateTime ? dtBegin, DateTime? dtEnd,
            string productNumber = "",
            bool? isNeedInvoice = null,
            bool? isNeedExpress = null,
            int count = 99
            )
        {
            DAL.Order dao = new DAL.Order();
            // The row limit is 99 when count is omitted.
            dao.setTopCount(count);
            dao.filter4LoginName (loginName);
            dao.filter4Number(number);
            dao.filter4Status(status);
            dao.filter4OrderTime(dtBegin,dtEnd);
            // A null flag adds no filter on that column, while true or false filters for that
            // value.
            if (isNeedExpress != null)
            {
                dao.filter4NeedExpress(isNeedExpress.Value);
            }
            if (isNeedInvoice != null)
            {
                dao.filter4NeedInvoice(isNeedInvoice.Value);
            }
            if (!string.IsNullOrEmpty(productNumber)) {
                // add 4 priceSettingIds.
                var models = Sale.BLL.PriceSetting.getModels(productNumber);
                // Builds a comma-separated ID list: settings 3 and 8 give "3,8," and the trailing
                // comma is then cut to "3,8".
                string priceSettingIds = "";
                foreach (var model in models)
                {
                    priceSettingIds += model.ID.ToString() + ",";
                }
                // The trim runs only when at least one setting was found, because Substring with
                // length -1 on an empty string would throw.
                if (!string.IsNullOrEmpty(priceSettingIds))
                {
                    priceSettingIds = priceSettingIds.Substring(0, priceSettingIds.Length - 1);
                }
                dao.filter4PriceSettingIds(priceSettingIds);
            }
            return dao.GetModels();
        }


    }
}
