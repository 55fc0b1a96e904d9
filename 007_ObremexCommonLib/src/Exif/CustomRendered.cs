/*
 * EXIF rendering choice, ushort-backed: zero normal, one custom processing.
 */
namespace Obremex.CommonLib.Exif
{
    public enum CustomRendered : ushort
    {
        NormalProcess,
        CustomProcess
    }
}
