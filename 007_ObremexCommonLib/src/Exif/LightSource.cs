/*
 * EXIF light source codes as ushort; the numbering has gaps, so a value cast from raw tag data may
 * match no member, which Enum.IsDefined can detect before use.
 */
namespace Obremex.CommonLib.Exif
{
    public enum LightSource : ushort
    {
        Unknown = 0,
        Daylight = 1,
        Fluorescent = 2,
        Tungsten = 3,
        Flash = 4,
        FineWeather = 9,
        CloudyWeather = 10,
        Shade = 11,
        DaylightFluorescent = 12,
        DayWhiteFluorescent = 13,
        CoolWhiteFluorescent = 14,
        WhiteFluorescent = 15,
        StandardLightA = 0x11,
        StandardLightB = 0x12,
        StandardLightC = 0x13,
        D55 = 20,
        D65 = 21,
        D75 = 22,
        D50 = 23,
        ISOStudioTungsten = 0x18,
        OtherLightSource = 0xff
    }
}
