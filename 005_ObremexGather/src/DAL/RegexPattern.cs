/*
 * Query helper for RegexPattern rows, sorted by the Order column, with filter methods that each
 * append one condition through the inherited helpers.
 */
namespace Obremex.Gather.DAL
{
    public class RegexPattern : Dummy.RegexPattern
    {
        public RegexPattern() {
            // Order is a T-SQL reserved word, hence the brackets.
            base.setOrder("[Order]");
        }
        /// <summary>
        /// filter4RuleId
        /// </summary>
		/// <param name="RuleId">RuleId</param>
		public void filter4RuleId(int RuleId)
        {
            base.appendIntWhere4Equal("RuleId", RuleId);
        }
		/// <param name="BizType">是描述RegexPattern的业务类型,用于Rule进行匹配</param>
		public void filter4BizCodeType(string BizType)
        {
            base.appendStringWhere4Equal("BizType", BizType);
        }
		/// <param name="RangeType">当前获取到的范围类型（Content为原始内容;Head为HTTP头部部分）</param>
		public void filter4RangeType(string RangeType)
        {
            base.appendStringWhere4Equal("RangeType", RangeType);
        }
		/// <param name="Number">编号</param>
		public void filter4Number(string Number)
        {
            base.appendStringWhere4Equal("Number", Number);
        }
		/// <summary>
		/// Keeps rows with VIPLevel at or below the argument, e.g. 2 keeps levels 0, 1 and 2.
		/// </summary>
		public void filter4VIPLevel(int VIPLevel)
        {
            string sql = string.Format("VIPLevel <= {0}",VIPLevel);
            base.appendWhere("", sql);
        }
    }
}
