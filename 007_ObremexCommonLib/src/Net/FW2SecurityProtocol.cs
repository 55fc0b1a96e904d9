namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// SystemDefault and tls1_2_tls1_1_tls1_0 leave the current global protocol setting unchanged.
    /// </summary>
    public enum FW2SecurityProtocol
    {
        None,
        SystemDefault,
        SSL3,
        Tls10,
        Tls12,
        tls1_2_tls1_1_tls1_0
    }
}
