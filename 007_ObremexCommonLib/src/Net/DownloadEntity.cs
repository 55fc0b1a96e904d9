using System.Net;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// Holds a download's URL, its body and the response headers.
    /// </summary>
    public class DownloadEntity
    {
        public string url { get; set; }
        public byte[] data { get; set; }
        public WebHeaderCollection headers { get; set; }
    }
}
