namespace Obremex.Sys.Model.Const.RightCode.WebSiteAdmin
{
    /// <summary>
    /// 基础设置菜单
    /// </summary>
    public static class Admin {
        /// <summary>
        /// 管理所有权限
        /// </summary>
        public static string All = "030000";
        /// <summary>
        /// 系统设置管理
        /// </summary>
        public static string SettingAdmin = "03010100";
        /// <summary>
        /// 系统设置维护
        /// </summary>
        public static string SettingEdit = "03010101";       
    }

    /// <summary>
    /// 代理商管理
    /// </summary>
    public static class Agent {
        /// <summary>
        /// 全部权限
        /// </summary>
        public static string All = "03020000";
    }
}
