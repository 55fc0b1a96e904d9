namespace Obremex.LiveUpdate
{
    /// <summary>
    /// State of the update job that MainForm polls (RequestHelper.Status).
    /// </summary>
    public enum UpdateStatus
    {
        None,
        Updating,
        Successed,
        Failed
    }
}
