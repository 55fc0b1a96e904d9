/*
 * EXIF contrast settings numbered zero to two; zero is Normal.
 */
namespace Obremex.CommonLib.Exif
{
    public enum Contrast : ushort
    {
        Normal,
        Soft,
        Hard
    }
}
