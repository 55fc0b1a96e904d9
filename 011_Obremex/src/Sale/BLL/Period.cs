/*
 * Looks up the periods of a product: all of them, one by product and number, or only its ID, with
 * -1 when none matches.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;

using Obremex.Sale.DAL;
using Obremex.Sale.Model;
using Obremex.Sale.BLL.Dummy;
using Obremex.CommonLib.Extensions;


namespace Obremex.Sale.BLL
{
    /// <summary>
    /// 周期：时长，长度，期限，时长，年限，使用权限
    /// </summary>
    public class Period : Dummy.Period
    {
        public static List<Model.Period> getModelsByProductId(int productId)
        {
            DAL.Period dao = new DAL.Period();
            dao.filter4ProductId(productId);
            return dao.GetModels();
        }

        public static Model.Period getModel(int productId, string number)
        {
            DAL.Period dao = new DAL.Period();
            // The product and number filters are both set on the one DAO before the read.
            dao.filter4ProductId(productId);
            dao.filter4Number(number);
            return dao.GetModel();
        }

        public static int getIdByNumber(int productId, string number)
        {
            DAL.Period dao = new DAL.Period();
            dao.filter4Number(number);
            dao.filter4ProductId(productId);
            Model.Period model = dao.GetModel();
            // A missing period gives -1 instead of null; for example, an unknown number under
            // product 2 returns -1, so callers compare against -1.
            if (model == null)
            {
                return -1;
            }
            return model.ID;
        }
    }
}
