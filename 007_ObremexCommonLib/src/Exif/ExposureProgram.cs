/*
 * EXIF exposure program codes as ushort, numbered consecutively from zero, where zero means
 * NotDefined.
 */
namespace Obremex.CommonLib.Exif
{
    using System;

    public enum ExposureProgram : ushort
    {
        NotDefined,
        Manual,
        Normal,
        AperturePriority,
        ShutterPriority,
        Creative,
        Action,
        Portrait,
        Landscape
    }
}
