/*
 * East or west longitude reference, held as a one-byte enum.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSLongitudeRef : byte
    {
        West = 0x57,
        East = 0x45
    }
}
