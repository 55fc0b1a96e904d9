/*
 * EXIF file source as a byte; only the DSC value is named.
 */
namespace Obremex.CommonLib.Exif
{
    public enum FileSource : byte
    {
        DSC = 3
    }
}
