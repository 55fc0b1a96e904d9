/*
 * Identifies EXIF image file directories with widely spaced int values; Unknown is zero.
 */
namespace Obremex.CommonLib.Exif
{
    public enum IFD
    {
        Unknown = 0,
        Zeroth = 0x186a0,
        EXIF = 0x30d40,
        GPS = 0x493e0,
        Interop = 0x61a80,
        First = 0x7a120,
        MakerNote = 0x927c0
    }
}
