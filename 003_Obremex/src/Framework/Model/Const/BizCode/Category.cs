/*
 * Supplies fixed category codes for groups, departments, roles, right codes and development
 * scripts as public static strings.
 */
namespace Obremex.Framework.Model.Const.BizCode
{
    /// <summary>
    /// 分类代码
    /// </summary>
    public class Category
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Category() { }

        /// <summary>
        /// 用户组
        /// </summary>
        public static string Group = "Common.Group";
        public static string Department = "Common.Department";
        public static string Role = "Common.Role";
        public static string RightCode = "Common.RightCode";
        /// <summary>
        /// This code alone lacks the Common. prefix that the four above share.
        /// </summary>
        public static string DevelopScript = "DevelopScript";       
    }
}
