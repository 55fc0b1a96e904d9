namespace Obremex.Sys.Model.Const.RightCode.EM
{
    /// <summary>
    /// 管理菜单
    /// </summary>
    public static class Admin {
        /// <summary>
        /// 系统设置管理
        /// </summary>
        public static string SettingAdmin = "05010100";
        /// <summary>
        /// 系统设置维护
        /// </summary>
        public static string SettingEdit = "05010101";
    }

    /// <summary>
    /// 报修菜单
    /// </summary>
    public static class Repair {
        /// <summary>
        /// 受理报修单
        /// </summary>
        public static string RepairAccept = "05020101";
        /// <summary>
        /// 派工报修单
        /// </summary>
        public static string RepairAssign = "05020102";
        /// <summary>
        /// 报修单查询
        /// </summary>
        public static string RepairQuery = "05020103";
    }
}
