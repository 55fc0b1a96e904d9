namespace Obremex.CommonLib.Architecture.DAL
{
    public enum LikeMode
    {
        Left,
        Right,
        All
    }
}
