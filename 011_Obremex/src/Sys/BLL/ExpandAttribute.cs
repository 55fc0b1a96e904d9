using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.Sys.DAL;
using Obremex.Sys.Model;
using Obremex.Sys.BLL.Dummy;

namespace Obremex.Sys.BLL
{
    /// <summary>
    /// PM_扩展属性
    /// </summary>
    public class ExpandAttribute : Dummy.ExpandAttribute
    {

        public static List<Model.ExpandAttribute> queryAttributes4BizCode(string bizCode)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();
            // Matches BizCode exactly, not by pattern.
            dao.appendStringWhere4Equal("BizCode", bizCode);
            return dao.GetModels();
        }

        public static Model.ExpandAttribute getModel(string bizCode, string number)
        {
            DAL.ExpandAttribute dao = new DAL.ExpandAttribute();
            dao.appendStringWhere4Equal("BizCode", bizCode);
            // Both BizCode and Key must match, so the same Key may exist under other
            // business codes.
            dao.appendStringWhere4Equal("[Key]", number);
            return dao.GetModel();
        }

    }
}
