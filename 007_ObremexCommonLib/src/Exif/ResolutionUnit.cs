/*
 * EXIF resolution units as ushort; no member has value zero.
 */
namespace Obremex.CommonLib.Exif
{
    public enum ResolutionUnit : ushort
    {
        Inches = 2,
        Centimeters = 3
    }
}
