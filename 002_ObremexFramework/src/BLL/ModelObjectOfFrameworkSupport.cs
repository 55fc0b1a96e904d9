/*
 * Adds lookups by business key on top of the ID-based operations inherited from the Dummy layer.
 * Each method creates a DAL object, attaches one or two equality filters and runs a single query.
 * The lowercase getModel and getModels are separate statics beside the inherited GetModel and
 * GetAll. getModels on OEMProduct is overloaded by parameter type: a string product number or an
 * int user id.
 */
using System.Collections.Generic;

using System.Data.SqlClient;

using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Utility;

using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    /// <summary>
    /// BLL：ModuleScript
    /// </summary>
    public class ModuleScript : Dummy.ModuleScript
    {
        public ModuleScript()
        { 
        
        }

        /// <summary>
        /// 通过筛选条件查询一组对象
        /// </summary>
        public static List<Obremex.Framework.Model.ModuleScript> getModels(string categoryNumber) 
        { 
            Obremex.Framework.DAL.ModuleScript dal=new Obremex.Framework.DAL.ModuleScript();
            // Returns the rows whose CategoryNumber equals the argument, sorted by [Order]
            // descending as the DAL constructor sets up.
            dal.filter4CategoryNumber(categoryNumber);
            return dal.GetModels();
        }
        /// <summary>
        /// 通过筛选条件获取第一个对象
        /// </summary>
        public static Obremex.Framework.Model.ModuleScript getModel(string number) 
        { 
            Obremex.Framework.DAL.ModuleScript dal=new Obremex.Framework.DAL.ModuleScript();
            // Only the first matching row is turned into a model. Any other rows with the same
            // ModuleKey are ignored, and the sort order decides which row wins.
            dal.filter4ModuleKey(number);
            return dal.GetModel();
        }

    }

    /// <summary>
    /// BLL：OEMProduct
    /// </summary>
    public class OEMProduct : Dummy.OEMProduct
    {
        public OEMProduct()
        { 
        
        }

        /// <summary>
        /// 通过筛选条件查询一组对象
        /// </summary>
        public static List<Obremex.Framework.Model.OEMProduct> getModels(string productNumber) 
        { 
            Obremex.Framework.DAL.OEMProduct dal=new Obremex.Framework.DAL.OEMProduct();
            dal.filter4ProductNumber(productNumber);
            return dal.GetModels();
        }
        /// <summary>
        /// 通过筛选条件获取第一个对象
        /// </summary>
        public static Obremex.Framework.Model.OEMProduct getModel(string productNumber,string serialNumber) 
        { 
            Obremex.Framework.DAL.OEMProduct dal=new Obremex.Framework.DAL.OEMProduct();
            // Both filters are stacked on the same dal instance before the single GetModel call.
            dal.filter4ProductNumber(productNumber);
            dal.filter4SerialNumber(serialNumber);
            return dal.GetModel();
        }
        /// <summary>
        /// 通过筛选条件查询一组对象
        /// </summary>
        public static List<Obremex.Framework.Model.OEMProduct> getModels(int userId) 
        { 
            Obremex.Framework.DAL.OEMProduct dal=new Obremex.Framework.DAL.OEMProduct();
            // A call such as getModels(5) binds to this overload, and getModels("5") binds to the
            // string one, so the argument's type chooses the filter column.
            dal.filter4UserId(userId);
            return dal.GetModels();
        }

    }
}
