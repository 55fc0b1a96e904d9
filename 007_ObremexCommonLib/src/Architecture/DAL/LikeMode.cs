namespace Obremex.CommonLib.Architecture.DAL
{
    /// <summary>
    /// Aliases share values, so a switch cannot have separate case labels for Left and StartWith.
    /// </summary>
    public enum LikeMode
    {
        Left,
        Right,
        All,
        // names the DAL classes use: 'v%' (从左匹配 / 以 v 开头)
        LEFT = Left,
        StartWith = Left,
        after = Left,
        RightLike = Left,
        // '%v%' (包含)
        BOTH = All,
        Both = All,
        FullLike = All
    }
}
