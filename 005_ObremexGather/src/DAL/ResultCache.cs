/*
 * Query helper for ResultCache rows, adding a RequestId equality filter.
 */
namespace Obremex.Gather.DAL
{
    public class ResultCache : Dummy.ResultCache
    {
        public ResultCache(){}

        public void filter4RequestId(int requestId)
        {
            base.appendIntWhere4Equal("RequestId", requestId);
        }

    }
}
