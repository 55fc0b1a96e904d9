/*
 * GPS altitude reference byte: zero above, one below sea level.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSAltitudeRef : byte
    {
        AboveSeaLevel = 0,
        BelowSeaLevel = 1
    }
}
