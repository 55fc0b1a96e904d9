/*
 * Fetches the branch page models for one rule: a new DAL.BranchPage gets the rule id filter, and
 * its GetModels result is returned unchanged.
 */
using System.Collections.Generic;
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class BranchPage : BLL.Dummy.BranchPage
    {
        public BranchPage() { }
        public static List<Model.BranchPage> getModels(int ruleId)
        {
            DAL.BranchPage dal = new DAL.BranchPage();
            dal.filter4RuleId(ruleId);
            return dal.GetModels();
        }
    }
}
