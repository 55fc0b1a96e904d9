/*
 * GPS direction reference codes, each stored in a single byte.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSDirectionRef : byte
    {
        TrueDirection = 0x54,
        MagneticDirection = 0x4d
    }
}
