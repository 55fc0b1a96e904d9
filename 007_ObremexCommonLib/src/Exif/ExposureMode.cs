/*
 * EXIF exposure modes numbered from zero, ushort-backed; zero means Auto.
 */
namespace Obremex.CommonLib.Exif
{
    public enum ExposureMode : ushort
    {
        Auto,
        Manual,
        AutoBracket
    }
}
