/*
 * Query helper for RequestHeader rows that adds a RuleId equality filter through the inherited
 * appendIntWhere4Equal.
 */
namespace Obremex.Gather.DAL
{
    public class RequestHeader : Dummy.RequestHeader
    {
        public RequestHeader()
        {
        }
        /// <summary>
        /// filter4RuleId
        /// </summary>
		/// <param name="RuleId">条目ID</param>
		public void filter4RuleId(int RuleId)
        {
            base.appendIntWhere4Equal("RuleId", RuleId);
        }
    }
}
