/*
 * EXIF orientation codes one to eight as ushort; zero has no member, so default(Orientation)
 * matches no name.
 */
namespace Obremex.CommonLib.Exif
{
    public enum Orientation : ushort
    {
        Normal = 1,
        MirroredVertically = 2,
        Rotated180 = 3,
        MirroredHorizontally = 4,
        RotatedLeftAndMirroredVertically = 5,
        RotatedRight = 6,
        RotatedLeft = 7,
        RotatedRightAndMirroredVertically = 8
    }
}
