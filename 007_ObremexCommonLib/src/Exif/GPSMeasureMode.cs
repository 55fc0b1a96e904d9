/*
 * GPS measurement dimension codes, two- or three-dimensional, stored as bytes.
 */
namespace Obremex.CommonLib.Exif
{
    public enum GPSMeasureMode : byte
    {
        TwoDimensional = 50,
        ThreeDimensional = 51
    }
}
