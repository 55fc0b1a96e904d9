/*
 * EXIF colour space tag values, held in an unsigned 16-bit enum.
 */
namespace Obremex.CommonLib.Exif
{
    public enum ColorSpace : ushort
    {
        sRGB = 1,
        Uncalibrated = 0xffff
    }
}
