/*
 * GPS distance unit codes for the EXIF tag, one byte each.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSDistanceRef : byte
    {
        Kilometers = 0x4b,
        Miles = 0x4d,
        Knots = 0x4e
    }
}
