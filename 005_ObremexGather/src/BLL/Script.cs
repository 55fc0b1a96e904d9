/*
 * Lists the scripts of one rule by filtering a new DAL.Script on the rule id and returning its
 * GetModels result.
 */
using System.Collections.Generic;
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class Script : BLL.Dummy.Script
    {
        public Script() { }
        public static List<Model.Script> getModels(int ruleId)
        {
            DAL.Script dal = new DAL.Script();
            dal.filter4RuleId(ruleId);
            return dal.GetModels();
        }
    }
}
