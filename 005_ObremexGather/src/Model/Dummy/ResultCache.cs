/*
 * Serializable property bag for the cached result of one request, holding URL, record count,
 * download link and finish time, looked up by RequestId.
 */
using Obremex.CommonLib.Architecture;
using System;


namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class ResultCache : ModelObject
    {
        public int RequestId { get; set; }
        public string RequestUrl { get; set; }
        public int RecordCount { get; set; }
        public string DownloadUrl { get; set; }
        public DateTime FinishedTime { get; set; }

        public ResultCache() { }
    }
}
