/*
 * EXIF compression tag values held in a ushort-based enum.
 */
namespace Obremex.CommonLib.Exif
{
    public enum Compression : ushort
    {
        Uncompressed = 1,
        JPEGCompression = 6
    }
}
