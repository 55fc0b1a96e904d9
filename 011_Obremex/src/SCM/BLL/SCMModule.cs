/*
 * Extends the SCMModule operations with a lookup of one record by number and of all records for a
 * category ID, each on its own DAO.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.SCM.DAL;
using Obremex.SCM.Model;
using Obremex.SCM.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.SCM.BLL
{
    /// <summary>
    /// PK_材料分类
    /// </summary>
    public class SCMModule : Dummy.SCMModule
    {

        public static Model.SCMModule getModel(string number)
        {
            DAL.SCMModule dao = new DAL.SCMModule();
            // The number filter is set before GetModel, so only the matching record is read.
            dao.filter4Number(number);
            return dao.GetModel();
        }

        public static List<Model.SCMModule> getModels(int categoryId)
        {
            DAL.SCMModule dao = new DAL.SCMModule();
            // All modules with this category ID are returned as a list.
            dao.filter4CategoryId(categoryId);
            return dao.GetModels();

        }


    }
}
