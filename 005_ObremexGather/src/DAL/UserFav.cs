/*
 * Query helper for UserFav rows, filterable by login name or by favourited rule.
 */
namespace Obremex.Gather.DAL
{
    public class UserFav : Dummy.UserFav
    {
        public UserFav()
        {
        }
		/// <param name="loginName">登录名</param>
		public void filter4LoginName(string loginName)
        {
            base.appendStringWhere4Equal("LoginName", loginName);
        }
		/// <param name="number">操作对象</param>
		public void filter4RuleNumber(string number)
        {
            // Rule favourites have BizCode 'Rule' and the rule number in Data1.
            base.appendStringWhere4Equal("BizCode", "Rule");
            base.appendStringWhere4Equal("Data1", number);
        }
    }
}
