/*
 * EXIF gain control settings numbered zero to four as ushort.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GainControl : ushort
    {
        None,
        LowGainUp,
        HighGainUp,
        LowGainDown,
        HighGainDown
    }
}
