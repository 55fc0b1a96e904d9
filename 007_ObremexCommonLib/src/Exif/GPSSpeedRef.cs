/*
 * GPS speed unit codes for the EXIF tag, one byte each.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSSpeedRef : byte
    {
        KilometersPerHour = 0x4b,
        MilesPerHour = 0x4d,
        Knots = 0x4e
    }
}
