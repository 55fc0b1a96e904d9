/*
 * Query helper for Script rows, sorted by the bracketed Order column (a T-SQL reserved word) and
 * filterable by RuleId.
 */
namespace Obremex.Gather.DAL
{
    public class Script : Dummy.Script
    {
        public Script() {
            base.setOrder("[Order]");
        }
        /// <summary>
        /// filter4RuleId
        /// </summary>
		/// <param name="RuleId">规则Id</param>
		public void filter4RuleId(int RuleId)
        {
            base.appendIntWhere4Equal("RuleId", RuleId);
        }
    }
}
