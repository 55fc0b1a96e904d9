/*
 * Pixel component layout codes from EXIF, ushort-backed, chunky or planar.
 */
namespace Obremex.CommonLib.Exif
{
    public enum PlanarConfiguration : ushort
    {
        ChunkyFormat = 1,
        PlanarFormat = 2
    }
}
