namespace Obremex.Download.Engine
{
    /// <summary>
    /// 批次任务创建检查条件
    /// </summary>
    public enum CheckStatus
    {
        /// <summary>
        /// Value 0, so an unassigned CheckStatus defaults to None: no status yet.
        /// </summary>
        None,

        /// <summary>
        /// 等待文档生成
        /// </summary>
        Waiting,

        /// <summary>
        /// 继续生成
        /// </summary>
        Yes,

        /// <summary>
        /// 终止生成
        /// </summary>
        No
    }
}
