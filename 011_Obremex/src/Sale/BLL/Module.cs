/*
 * Looks up Sale modules inside a serial: all modules of a serial, one module by serial and number,
 * or only its ID, with -1 standing for no match.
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
    /// 模块
    /// </summary>
    public class Module : Dummy.Module
    {
        public static List<Model.Module> getModelsBySerialId(int serialId)
        {
            DAL.Module dao = new DAL.Module();
            dao.filter4SerialId(serialId);
            return dao.GetModels();
        }

        public static Model.Module getModel(int serialId,string number)
        {
            DAL.Module dao = new DAL.Module();
            // Both the serial and the number filter go on the same DAO before the single read.
            dao.filter4SerialId(serialId);
            dao.filter4Number(number);
            return dao.GetModel();
        }

        public static int getIdByNumber(int serialId, string number)
        {
            DAL.Module dao = new DAL.Module();
            dao.filter4Number(number);
            dao.filter4SerialId(serialId);
            Model.Module model = dao.GetModel();
            // A missing module yields -1 instead of null, so callers test for -1; for example, an
            // unknown number under serial 4 returns -1.
            if (model == null)
            {
                return -1;
            }
            return model.ID;
        }
    }
}
