namespace Obremex.Download.Core
{
    /// <summary>
    /// 访问间隔的种类。Site.Delay(type, -1) waits the time the config stores under
    /// "Delay.{type}" (milliseconds, 0 when not set).
    /// </summary>
    public enum DelayType
    {
        Normal,
        Page,
        PAGE,
        partPage,
        PAGERESULT_DELAY,
        Item,
        Photo,
        SET,
        ALBUM,
        PerTemplate,
        PerPage,
        PageSite,
        MILLISECOND,
        BeforeDetachSets,
        BeforeDetachSetPage,
        正常访问
    }
}
