/*
 * GPS latitude hemisphere codes, stored as single bytes per EXIF.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSLatitudeRef : byte
    {
        North = 0x4e,
        South = 0x53
    }
}
