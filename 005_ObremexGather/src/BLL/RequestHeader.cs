/*
 * Returns the request header model for a rule by filtering a new DAL.RequestHeader on the rule id
 * and calling GetModel.
 */
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class RequestHeader : BLL.Dummy.RequestHeader
    {
        public RequestHeader() { }
        public static Model.RequestHeader getModel(int ruleId)
        {
            DAL.RequestHeader dal = new DAL.RequestHeader();
            dal.filter4RuleId(ruleId);
            return dal.GetModel();
        }
    }
}
