/*
 * Returns the single loop page model for a rule by setting the rule id filter on a new
 * DAL.LoopPage and calling GetModel.
 */
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class LoopPage : BLL.Dummy.LoopPage
    {
        public LoopPage() { }
        public static Model.LoopPage getModel(int ruleId)
        {
            DAL.LoopPage dal = new DAL.LoopPage();
            dal.filter4RuleId(ruleId);
            return dal.GetModel();
        }
    }
}
