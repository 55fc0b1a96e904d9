/*
 * Photometric interpretation codes for EXIF image data, ushort-backed.
 */
namespace Obremex.CommonLib.Exif
{
    public enum PhotometricInterpretation : ushort
    {
        RGB = 2,
        YCbCr = 6
    }
}
