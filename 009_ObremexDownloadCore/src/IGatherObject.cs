using Obremex.CommonLib.Net;

namespace Obremex.Download.Core
{
    /// <summary>
    /// An object that carries its own cookie for its requests (an Item downloads with it instead of
    /// its site's cookie when it is set).
    /// </summary>
    public interface IGatherObject
    {
        Cookie cc { get; set; }
    }
}
