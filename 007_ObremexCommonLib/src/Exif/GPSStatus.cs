/*
 * GPS receiver status codes, each stored in a single byte.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSStatus : byte
    {
        MeasurementInProgress = 0x41,
        MeasurementInteroperability = 0x56
    }
}
