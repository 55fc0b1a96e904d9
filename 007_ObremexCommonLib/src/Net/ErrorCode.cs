namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// None is also left after non-web failures, so check the returned data as well.
    /// </summary>
    public enum ErrorCode
    {
        None,
        Unknown,
        SendFailure,
        Forbidden,
        NotFound
    }
}
