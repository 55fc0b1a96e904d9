namespace Obremex.Download.Core
{
    /// <summary>
    /// Names of the template patterns read with Template.getPatternString(key.ToString()).
    /// </summary>
    public enum PatternKey
    {
        SetName
    }
}
