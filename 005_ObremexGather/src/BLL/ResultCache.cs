/*
 * Lists the result cache rows of one request: a new DAL.ResultCache is filtered by request id, and
 * its GetModels result is returned unchanged.
 */
using System.Collections.Generic;
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class ResultCache : BLL.Dummy.ResultCache
    {
        public ResultCache() { }
        public static List<Model.ResultCache> getModels(int requestId)
        {
            DAL.ResultCache dal = new DAL.ResultCache();
            dal.filter4RequestId(requestId);
            return dal.GetModels();
        }
    }
}
