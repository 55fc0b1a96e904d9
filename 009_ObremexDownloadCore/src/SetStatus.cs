namespace Obremex.Download.Core
{
    /// <summary>
    /// 图集的分析状态
    /// </summary>
    public enum SetStatus
    {
        /// <summary>
        /// A new Set starts at Waiting; DetachItems moves it to Analysing, then DetachFilesSuccess.
        /// </summary>
        Waiting,
        Analysing,
        Gathering,
        GATHERED,
        Detach,
        DetachFilesSuccess,
        CrawPhoto,
        Downloading,
        UnComplete,
        Complete,
        SAMPLE,
        DEFAULT
    }
}
