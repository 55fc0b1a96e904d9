/*
 * EXIF flash bits; [Flags] lets values combine, so FlashFired | AutoMode gives 0x11, while
 * FlashDidNotFire is zero.
 */
namespace Obremex.CommonLib.Exif
{
    using System;

    [Flags]
    public enum Flash : ushort
    {
        FlashDidNotFire = 0,
        StrobeReturnLightNotDetected = 4,
        StrobeReturnLightDetected = 2,
        FlashFired = 1,
        CompulsoryFlashMode = 8,
        AutoMode = 0x10,
        NoFlashFunction = 0x20,
        RedEyeReductionMode = 0x40
    }
}
