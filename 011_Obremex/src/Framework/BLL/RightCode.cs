/*
 * Fetches right code records, either as a list for one group number or as a single record for one
 * number.
 */
using System.Collections.Generic;
using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    public class RightCode : Obremex.Framework.BLL.Dummy.RightCode
    {
        public RightCode()
            : base()
        {

        }

        public static List<Model.RightCode> getModels(string groupNumber)
        {
            DAL.RightCode dao = new DAL.RightCode();
            dao.filter4GroupNumber(groupNumber);

            return dao.GetModels();
        }

        public static Model.RightCode getModel(string number)
        { 
            DAL.RightCode dao = new DAL.RightCode();
            // The number filter is set before GetModel on the same object so that the single fetch
            // uses it.
            dao.filter4Number(number);
            
            return dao.GetModel();
        }
    }
}
