namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 网址的拆分：域名、主机、文件名
    /// </summary>
    public static class Uri
    {
        /// <summary>
        /// 域名（带非默认端口），如 http://www.a.com:8080/x 得 www.a.com:8080；不是网址时为""
        /// </summary>
        public static string getDomain(string url)
        {
            System.Uri uri;
            // Relative or malformed input gives an empty string rather than an exception.
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out uri))
                return "";
            return uri.Authority;
        }

        /// <summary>
        /// 主机名（带非默认端口），与 getDomain 相同
        /// </summary>
        public static string getHost(string url)
        {
            return getDomain(url);
        }

        /// <summary>
        /// 路径最后一段的文件名（带扩展名），如 http://a.com/v/1.m3u8?x=1 得 1.m3u8
        /// </summary>
        public static string getFullFilename(string url)
        {
            System.Uri uri;
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out uri))
                return "";
            string path = uri.AbsolutePath;
            // Percent escapes are decoded, so /a%20b.jpg gives "a b.jpg"; a path ending in '/'
            // gives "".
            return System.Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
        }

        /// <summary>
        /// 不带扩展名的文件名，如 http://a.com/p/12.jpg 得 12
        /// </summary>
        public static string getShortFilename(string url)
        {
            string name = getFullFilename(url);
            int dot = name.LastIndexOf('.');
            // dot > 0 keeps a name that starts with a dot whole, so ".htaccess" stays ".htaccess";
            // a name without a dot comes back unchanged.
            return dot > 0 ? name.Substring(0, dot) : name;
        }
    }
}
