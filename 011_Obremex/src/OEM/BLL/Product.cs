/*
 * Adds product lookups by product number, by product and serial number together, and by user ID to
 * the inherited static helpers. Each method creates a data-access object, applies its filter
 * calls, and only then asks for a list or a single model.
 */
using System.Collections.Generic;
using Obremex.OEM.Model;

namespace Obremex.OEM.BLL
{
    public class Product:Obremex.OEM.BLL.Dummy.Product
    {
        /// <summary>
        /// Holds no state; the shown methods are all static and need no instance.
        /// </summary>
        public Product()
        {
        }

        /// <summary>
        /// 获取产品列表
        /// </summary>
        /// <param name="productNumber"></param>
        /// <returns></returns>
        public static List<Obremex.OEM.Model.Product> getModels(string productNumber)
        {
            Obremex.OEM.DAL.Product _dal = new DAL.Product();
            _dal.filter4ProductNumber(productNumber);
            return _dal.GetModels();
        }

        /// <summary>
        /// 产品对象(与序列号绑定)
        /// </summary>
        /// <param name="productNumber"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public static Obremex.OEM.Model.Product getModel(string productNumber, string serialNumber)
        {
            Obremex.OEM.DAL.Product _dal = new DAL.Product();
            // Both filters go on the same object before the single-model read, tying the product
            // to one serial number.
            _dal.filter4ProductNumber(productNumber);
            _dal.filter4SerialNumber(serialNumber);
            return _dal.GetModel();
        }

        /// <summary>
        /// 根据用户查询产品列表
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<Obremex.OEM.Model.Product> getModels(int userId)
        {
            Obremex.OEM.DAL.Product _dal = new DAL.Product();
            _dal.filter4UserId(userId);
            return _dal.GetModels();
        }
    }
}
