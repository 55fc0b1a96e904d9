namespace Obremex.LiveUpdate
{
    /// <summary>
    /// What the update does with one file of the list (FileObject.check_action).
    /// </summary>
    public enum ActionStatus
    {
        None,
        Update,
        Delete
    }
}
