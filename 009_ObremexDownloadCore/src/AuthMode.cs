namespace Obremex.Download.Core
{
    /// <summary>
    /// 图集的访问权限
    /// </summary>
    public enum AuthMode
    {
        /// <summary>
        /// A new Set starts at None; py_detach_sets sets Permission.
        /// </summary>
        None,
        NoAuth,
        Normal,
        Free,
        Permission,
        TryAuth,
        DirectDownload,
        UNKNOWN,
        公开
    }
}
