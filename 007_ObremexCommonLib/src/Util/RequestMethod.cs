namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// PIWebRequest.getStringData 的请求方式
    /// </summary>
    public enum RequestMethod
    {
        Get,
        Post
    }
}
