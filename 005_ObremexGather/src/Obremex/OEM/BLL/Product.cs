/*
 * Static helpers that look up product models. Each one creates a new DAL Product, adds equality
 * filters to it, and then asks it for one model or a list. Using a fresh DAL object for every call
 * keeps filters from carrying over between queries.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obremex.OEM.DAL;

namespace Obremex.OEM.BLL
{
    public class Product : Dummy.Product
    {
        public Product()
            : base() { }

        public static Obremex.OEM.Model.Product getModel(String productNumber, String serialNumber)
        {
            Obremex.OEM.DAL.Product product = new Obremex.OEM.DAL.Product();

            product.filter4ProductNumber(productNumber);

            product.filter4SerialNumber(serialNumber);

            return product.GetModel();
        }

        public static List<Obremex.OEM.Model.Product> getModels(int userId)
        {
            Obremex.OEM.DAL.Product product = new Obremex.OEM.DAL.Product();

            product.filter4UserId(userId);

            return product.GetModels();
        }


    }
}
