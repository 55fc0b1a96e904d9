namespace Obremex.Download.Core
{
    /// <summary>
    /// 文件的下载状态。The sites name one state in many ways: the first group means the file is
    /// on disk, the second that it is not.
    /// </summary>
    public enum DownloadStatus
    {
        Waiting,
        Downloading,
        // 已下载
        COMPLETE,
        Completed,
        已完成,
        完毕,
        下载完毕,
        DownloadedSucc,
        Destion,
        ALREADY,
        ReDownload,
        // 下载失败
        Failed,
        FAIL,
        FAULT,
        Error,
        DownloadFail,
        下载失败,
        异常
    }
}
