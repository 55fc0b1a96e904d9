/*
 * Adds number and category lookups to the inherited SCMMaterial operations, each on a fresh
 * DAL.SCMMaterial whose filter is set before the read.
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
    /// 物料编码
    /// </summary>
    public class SCMMaterial : Dummy.SCMMaterial
    {
        public static Model.SCMMaterial getModelByNumber (string number)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();
            // Uses filter4Number and returns one model, unlike getModelsByNumber below, which uses
            // filterLikeNumber and returns a list.
            dao.filter4Number(number);
            return dao.GetModel();
        }

        public static List<Model.SCMMaterial> getModelsByNumber(string number)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();
            dao.filterLikeNumber(number);
            return dao.GetModels();
        }

        public static List<Model.SCMMaterial> getModelsByCategoryId(int categoryId)
        {
            DAL.SCMMaterial dao = new DAL.SCMMaterial();
            // Returns every material with this category ID as a list.
            dao.filterCategoryId(categoryId);
            return dao.GetModels();
        }
    }
}
