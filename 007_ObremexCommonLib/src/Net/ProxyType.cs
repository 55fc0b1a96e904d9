namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// Only these three values exist; a new field holding this type starts as None, the zero value.
    /// </summary>
    public enum ProxyType
    {
        None,
        IE,
        Custom
    }
}
