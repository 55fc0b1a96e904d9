namespace Obremex.Sys.Model.Const.RightCode.Common
{
    /// <summary>
    /// 机构管理
    /// </summary>
    public static class Organization { 
        /// <summary>
        /// 部门管理
        /// </summary>
        public static string DepartmentAdmin = "01100101";
        /// <summary>
        /// 用户管理
        /// </summary>
        public static string UserAdmin = "01100102";
    }

}
