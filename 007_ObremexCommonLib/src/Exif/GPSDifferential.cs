/*
 * EXIF GPS differential flag, ushort-backed; zero means no correction applied.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSDifferential : ushort
    {
        MeasurementWithoutDifferentialCorrection,
        DifferentialCorrectionApplied
    }
}
