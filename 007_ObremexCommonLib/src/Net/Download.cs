/*
 * Fetches HTTP resources into memory, into a file or into a string, and posts form data.
 * GetRemoteRes is static and uses a new WebClient for each call. The static Download2File hands
 * each attempt to PIWebRequest inside a retry loop. The instance methods share the mCC cookie jar,
 * so cookies from one response go out on later requests made through the same object, such as the
 * shared Instance. The request methods catch exceptions, log the URL and the exception, and hand
 * back null or an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.IO.Compression;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 数据下载,不支持http持久连接，所以很费服务器流量，禁止下载大型文件
    /// </summary>
    public class Download
    {
        /// <summary>
        /// Backing field for Instance, filled on first read.
        /// </summary>
        protected static Download _Instance;
        /// <summary>
        /// Created on first access, and the same object is returned after that, so every caller of
        /// Instance shares one cookie container.
        /// </summary>
        public static Download Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Download();
                }
                return _Instance;
            }
        }
        /// <summary>
        /// Cookie jar used by Download2Entity, postToUrl and getByteDataFromUrl, which also add
        /// response cookies to it. It is public, so callers can seed it or read it.
        /// </summary>
        public CookieContainer mCC = new CookieContainer();

        /// <summary>
        /// 从远程地址取数据
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        public static DownloadEntity GetRemoteRes(string strUrl)
        {
            DownloadEntity e = new DownloadEntity();
            System.Net.WebClient w = null;
            try
            {
                w = new System.Net.WebClient();
                w.Proxy = null;//取消代理
                w.Headers.Add("Pragma", "no-cache");
                e.url = strUrl;
                // DownloadData reads the whole body into one array. The headers are read only
                // afterwards, so they belong to this response.
                e.data = w.DownloadData(strUrl);
                e.headers = w.ResponseHeaders;
                w.Dispose();
                return e;
            }
            catch (Exception ex)
            {
                if (w != null) { w.Dispose(); }
                Log.OutputInfo(strUrl);
                Log.OutputException(ex);
                // On failure the caller gets null, not an entity with empty data.
                return null;
            }
        }

        /// <summary>
        /// Makes up to retry attempts and sleeps sleep seconds after each failed one, the last
        /// included. With retry=2 and sleep=10, two failures wait 20 seconds in total before
        /// returning false. If retry is 0 or less, nothing is tried and the result is false.
        /// </summary>
        public static bool Download2File(string url, string filepath, int retry = 2, int sleep = 10)
        {
            var pr = new Obremex.CommonLib.Net.PIWebRequest();
            for (int i = 1; i <= retry; i++)
            {
                if (pr.Download2File(url, filepath, 2))
                {
                    return true;
                }
                System.Threading.Thread.Sleep(sleep * 1000);
            }
            return false;
        }

        public DownloadEntity Download2Entity(string url,string refer="")
        {
            DownloadEntity dEntity = new DownloadEntity();
            HttpWebResponse rep = null;
            try
            {
                string fileName = url.Substring(url.LastIndexOf("/") + 1);
                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.AllowAutoRedirect = true;
                //本例中是为了登陆到不同的网站
                req.Referer = refer;
                //启用链接保持
                req.KeepAlive = true;
                //使用CookieContainer
                req.CookieContainer = mCC;
                req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.13) Gecko/20101203 Firefox/3.6.13";
                req.Headers.Add("Pragma", "no-cache");
                rep = req.GetResponse() as HttpWebResponse;
                // Files the response cookies under the requested URI, so later requests through
                // mCC to that host send them.
                mCC.Add(new System.Uri(url), rep.Cookies);

                Stream repStream = rep.GetResponseStream();
                MemoryStream w = new MemoryStream();
                int bytesRead = 0;
                byte[] buffer = new byte[10240];
                // Reads 10 KB chunks until Read returns 0, so the whole body sits in memory.
                // Unlike the methods below, this one does no gzip decoding.
                do
                {
                    bytesRead = repStream.Read(buffer, 0, buffer.Length);
                    w.Write(buffer, 0, bytesRead);
                }
                while (bytesRead > 0);
                rep.Close();
                dEntity.url = url;
                dEntity.data = w.ToArray();
                dEntity.headers = rep.Headers;
                return dEntity;
            }
            catch (Exception e)
            {
                if (rep != null)
                {
                    rep.Close();
                }
                Log.OutputInfo(url);
                Log.OutputException(e);
                return null;
            }
        }

        #region 传统方法的备份
        public string postToUrl(string url, string data, string refer, string origin,int timeout=30000)
        {
            // Decodes the response as UTF-8.
            return postToUrl(url, data, refer, origin, Encoding.UTF8, timeout);
        } 
        public string postToUrl(string url, string data, string refer, string origin, Encoding encoding, int timeout = 30000)
        {
            HttpWebResponse rep = null;
            try
            {
                // The request body is always UTF-8. The encoding parameter affects only how the
                // response is decoded.
                byte[] ss = System.Text.Encoding.UTF8.GetBytes(data);

                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";

                req.KeepAlive = true;
                req.Accept = "*/*";
                req.Referer = refer;
                req.Headers.Add("Origin", origin);
                req.Headers.Add("Pragma", "no-cache");
                // ContentLength counts bytes, not characters, and must be set before
                // GetRequestStream. For example, "a=中" is 5 bytes.
                req.ContentLength = ss.Length;
                req.Timeout = timeout;
                req.CookieContainer = mCC;
                //写入参数到POST请求
                Stream postData = req.GetRequestStream();
                postData.Write(ss, 0, ss.Length);
                // Closing the request stream finishes the body before GetResponse sends the
                // request.
                postData.Close();

                //获取返回请求
                rep = (HttpWebResponse)req.GetResponse();
                if (rep != null)
                {
                    mCC.Add(rep.Cookies);
                }
                Stream repStream = rep.GetResponseStream();
                // The Content-Encoding header is checked case-insensitively. Only gzip is wrapped
                // for decompression; any other encoding passes through as raw bytes.
                if (rep.ContentEncoding.ToLower().Contains("gzip"))
                {
                    repStream = new GZipStream(repStream, CompressionMode.Decompress);
                }
                MemoryStream w = new MemoryStream();
                int bytesRead = 0;
                byte[] buffer = new byte[10240];
                do
                {
                    bytesRead = repStream.Read(buffer, 0, buffer.Length);
                    w.Write(buffer, 0, bytesRead);
                }
                while (bytesRead > 0);
                // Closing the stream and then the response frees the connection. The buffered
                // bytes stay in w.
                repStream.Close();
                rep.Close();

                byte[] bb = w.ToArray();
                w.Close();
                return encoding.GetString(bb);
            }
            catch (Exception e)
            {
                if (rep != null) { rep.Close(); }
                Log.OutputInfo(url);
                Log.OutputException(e);
            }
            return null;
        }

        /// <summary>
        /// GETs url with the shared cookies and returns the body bytes, gunzipped if the server
        /// marked them gzip. It returns null on any exception.
        /// </summary>
        public byte[] getByteDataFromUrl(string url, string refer,int timeout=20000)
        {
            HttpWebResponse rep = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = true;
                req.Referer = refer;
                req.Timeout = timeout;
                req.CookieContainer = mCC;

                //获取返回请求
                rep = (HttpWebResponse)req.GetResponse();
                if (rep != null && mCC != null)
                {
                    mCC.Add(rep.Cookies);
                }
                Stream repStream = rep.GetResponseStream();
                if (rep.ContentEncoding.ToLower().Contains("gzip"))
                {
                    repStream = new GZipStream(repStream, CompressionMode.Decompress);
                }
                MemoryStream w = new MemoryStream();
                int bytesRead = 0;
                byte[] buffer = new byte[10240];
                do
                {
                    bytesRead = repStream.Read(buffer, 0, buffer.Length);
                    w.Write(buffer, 0, bytesRead);
                }
                while (bytesRead > 0);
                repStream.Close();
                rep.Close();                             

                byte[] bb = w.ToArray();
                w.Close();
                return bb;
            }
            catch (Exception e)
            {
                if (rep != null) { rep.Close(); }
                Log.OutputInfo(url);
                Log.OutputException(e);
            }
            return null;
        }

        public string getStringDataFromUrl(string url, string refer,Encoding encoding,int timeout=20000)
        {
            var _result = "";
            var bout = getByteDataFromUrl(url, refer, timeout);
            // A failed download and an empty body both come back as "", so callers cannot tell
            // them apart.
            if (bout == null) { return _result; }
            _result = encoding.GetString(bout);
            return _result;
        }
        public string getStringDataFromUrl(string url, string refer)
        {
            // Uses UTF-8 and the 20-second default timeout.
            return getStringDataFromUrl(url, refer, Encoding.UTF8);
        }
        

        /// <summary>
        /// Sends an empty referer and the shared cookies. The download result, null on failure,
        /// goes straight to WriteFileContent, which decides the return value.
        /// </summary>
        public bool Download2File4Cookie(string url, string filepath)
        {
            return Obremex.CommonLib.IO.File.WriteFileContent(filepath, getByteDataFromUrl(url, ""), false);
        }
        #endregion
    }
}
