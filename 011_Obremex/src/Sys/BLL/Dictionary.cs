/*
 * Adds a query for all dictionary entries of one business code, filtering a fresh DAL.Dictionary
 * by BizCode before the read.
 */
using Obremex.Sys.BLL.Dummy;
using Obremex.Sys.DAL;
using Obremex.Sys.Model;

using System.Collections.Generic;
namespace Obremex.Sys.BLL
{
    /// <summary>
    /// PM_类型字典
    /// </summary>
    public class Dictionary : Dummy.Dictionary
    {

        public static List<Model.Dictionary> GetModels(string bizCode)
        {
            DAL.Dictionary dao = new DAL.Dictionary();

            dao.filter4BizCode(bizCode);
            return dao.GetModels();
        }






    }
}
