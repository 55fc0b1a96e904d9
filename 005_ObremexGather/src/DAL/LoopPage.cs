/*
 * Query helper for LoopPage rows whose only addition is a RuleId equality filter passed to the
 * inherited appendIntWhere4Equal.
 */
namespace Obremex.Gather.DAL
{
    public class LoopPage : Dummy.LoopPage
    {
        public LoopPage()
        {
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
