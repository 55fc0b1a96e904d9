/*
 * Query helper for BranchPage rows that adds a RuleId equality filter through the inherited
 * appendIntWhere4Equal.
 */
namespace Obremex.Gather.DAL
{
    public class BranchPage : Dummy.BranchPage
    {
        public BranchPage() {
        }
        /// <summary>
        /// filter4RuleId
        /// </summary>
		/// <param name="RuleId">RuleId</param>
		public void filter4RuleId(int RuleId)
        {
            base.appendIntWhere4Equal("RuleId", RuleId);
        }
    }
}
