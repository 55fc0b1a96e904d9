/*
 * Gets the attachments of one business item: a new DAL.Attach query is narrowed by both the
 * business code and the business ID, then every matching model is returned.
 */
using System.Collections.Generic;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    public class Attach : Dummy.Attach
    {
        public Attach() { }

        /// <summary>
        /// 根据业务类型和业务ID查询附件数
        /// </summary>
        /// <param name="bizCode"></param>
        /// <param name="bizId"></param>
        /// <returns></returns>
        public static List<Model.Attach> getModels(string bizCode, int bizId)
        {
            DAL.Attach dal = new DAL.Attach();
            dal.filter4BizCode(bizCode);
            dal.filter4BizId(bizId);
            return dal.GetModels();
        }
    }
}
