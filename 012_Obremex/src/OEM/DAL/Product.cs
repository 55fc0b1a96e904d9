/*
 * Adds filters on ProductNumber, SerialNumber and UserId to the OEMProduct data access class, each
 * passing its column name and value to the base class's string or int equality helper.
 */
namespace Obremex.OEM.DAL
{
    public class Product : Obremex.OEM.DAL.Dummy.Product
    {
        public Product()
        {
 
        }

        public void filter4ProductNumber(string productNumber)
        {
            appendStringWhere4Equal("ProductNumber", productNumber);
        }
        public void filter4SerialNumber(string serialNumber)
        {
            appendStringWhere4Equal("SerialNumber", serialNumber);
        }
        public void filter4UserId(int userId)
        {
            appendIntWhere4Equal("UserId", userId);
        }
    }
}
