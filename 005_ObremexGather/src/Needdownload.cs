namespace Obremex.Gather
{
    /// <summary>
    /// Whether a pattern's value is a file to download (RegexPattern.IsNeedDownload holds the number).
    /// </summary>
    public enum Needdownload { No = 0, Yes = 1 }
}
