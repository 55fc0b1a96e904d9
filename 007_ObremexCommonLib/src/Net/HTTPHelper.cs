using System;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO.Compression;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 网络请求时的静态辅助类
    /// </summary>
    public class WebRequestHelper
    {
        /// <summary>
        /// 下载数据文件到文件系统
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cc"></param>
        /// <param name="isAppend"></param>
        /// <param name="failedLength"></param>
        /// <returns></returns>
        public static bool Download2File(string url, string filepath, CookieContainer cc,
            int retryCount = 2, bool isAppend = false, int failedLength = 0)
        {
            byte[] data = null;
            // retryCount is the total number of attempts. A value of 0 or less sends no request
            // and returns false.
            for (int i = 1; i <= retryCount; i++)
            {
                data = getByteDataFromUrl(url, "", cc);
                if (data != null)
                {
                    break;
                }
            }
            if (data == null)
            {
                return false;
            }
            // A body of failedLength bytes or fewer counts as failure and nothing is written. The
            // default of 0 rejects an empty body.
            if (data.Length <= failedLength)
            {
                return false;
            }
            return IO.File.WriteFileContent(filepath, data, isAppend);
        }

        /// <summary>
        /// 获取某HTTP请求结果
        /// </summary>
        /// <param name="url"></param>
        /// <param name="refer"></param>
        /// <param name="cc"></param>
        /// <param name="timeout"></param>
        /// <param name="AllowAutoRedirect"></param>
        /// <returns></returns>
        public static byte[] getByteDataFromUrl(string url, string refer, CookieContainer cc, int timeout = 20000, bool AllowAutoRedirect = true)
        {
            // Returns null on any failure: a bad URL, a timeout, or a non-success status, which
            // GetResponse throws as WebException.
            HttpWebRequest req = null;
            HttpWebResponse resp = null;
            Stream s = null;
            MemoryStream ms = null;
            byte[] buffer = null;
            try
            {
                req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = "GET";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = true;
                req.Referer = refer;
                req.Timeout = timeout;
                // ReadWriteTimeout limits each read of the response stream as well as the initial
                // request.
                req.ReadWriteTimeout = timeout;
                req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.13) Gecko/20101203 Firefox/3.6.13";
                req.Headers.Add("Pragma", "no-cache");
                req.AllowAutoRedirect = AllowAutoRedirect;
                req.ServicePoint.ConnectionLimit = 20;
                // This limit is process-wide and applies to service points created later.
                ServicePointManager.DefaultConnectionLimit = 20;
                // A null proxy bypasses the system proxy settings.
                req.Proxy = null;
                req.CookieContainer = cc;
                resp = req.GetResponse() as HttpWebResponse;
                if (resp != null && cc != null)
                {
                    // Response cookies are copied into the caller's container, so later requests
                    // that share it send them.
                    cc.Add(resp.Cookies); //Cookie
                }
                s = resp.GetResponseStream();
                // Only gzip is decoded, by hand, because AutomaticDecompression is not set.
                if (resp.ContentEncoding.ToLower().Contains("gzip"))
                {
                    s = new GZipStream(s, CompressionMode.Decompress);
                }
                ms = new MemoryStream();
                int i = 0;
                byte[] items = new byte[10240];
                do
                {
                    // The last Read returns 0. Writing zero bytes has no effect and ends the loop.
                    i = s.Read(items, 0, 10240);
                    ms.Write(items, 0, i);
                } while (i > 0);
                buffer = ms.ToArray();
            }
            catch (Exception ex)
            {
                App.Log.OutputInfo(url);
                App.Log.OutputException(ex);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
                if (s != null)
                {
                    s.Close();
                }
                if (resp != null)
                {
                    resp.Close();
                }
                if (req != null)
                {
                    req.Abort();
                }
            }
            return buffer;
        }

        public static string getStringDataFromUrl(string url, string refer, CookieContainer cc, bool AllowAutoRedirect = true)
        {
            return getStringDataFromUrl(url, refer, cc, Encoding.UTF8, AllowAutoRedirect: AllowAutoRedirect);
        }

        public static string getStringDataFromUrl(string url, string refer, CookieContainer cc,Encoding encoding, int timeout = 20000, bool AllowAutoRedirect = true)
        {
            string strData = "";
            byte[] data = getByteDataFromUrl(url, refer, cc, timeout, AllowAutoRedirect);
            // Failure gives "", never null.
            if (data == null)
            {
                return strData;
            }
            strData = encoding.GetString(data);
            return strData;
        }

        public static string getStringDataFromUrl(string url, string refer, Cookie cookie, bool AllowAutoRedirect = true)
        {
            return getStringDataFromUrl(url, refer, ToCookieContainer(url, cookie), AllowAutoRedirect);
        }

        public static string getStringDataFromUrl(string url, string refer, Cookie cookie, Encoding encoding, int timeout = 20000, bool AllowAutoRedirect = true)
        {
            return getStringDataFromUrl(url, refer, ToCookieContainer(url, cookie), encoding, timeout, AllowAutoRedirect);
        }

        // 把PIWebRequest用的Cookie放进CookieContainer，随请求发出
        private static CookieContainer ToCookieContainer(string url, Cookie cookie)
        {
            CookieContainer cc = new CookieContainer();
            if (cookie != null && !string.IsNullOrEmpty(cookie.CookieString))
            {
                cc.SetCookies(new System.Uri(url), cookie.CookieString.TrimEnd(';').Replace("; ", ","));
            }
            return cc;
        }

        public static string postToUrl(string url, string data, string refer, string origin, CookieContainer cc, int timeout = 30000)
        {
            return postToUrl(url, data, refer, origin, cc, Encoding.UTF8, timeout);
        }

        public static string postToUrl(string url, string data, string refer, string origin, CookieContainer cc, Encoding encoding, int timeout = 30000)
        {
            HttpWebResponse httpResp = null;
            HttpWebRequest req = null;
            Stream s = null;
            MemoryStream ms = null;
            byte[] buffer = null;
            string strResult = "";
            try
            {
                // The body is always UTF-8, and the encoding parameter only decodes the response.
                // ContentLength counts bytes, so "中" counts as 3.
                byte[] datas = Encoding.UTF8.GetBytes(data);
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // Sets the process-wide callback, which then applies to every later HTTPS
                    // request in the process.
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    req = WebRequest.Create(url) as HttpWebRequest;
                    req.AllowAutoRedirect = true;
                }
                else
                {
                    req = WebRequest.Create(url) as HttpWebRequest;
                }
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = true;
                req.Accept = "*/*";
                req.Referer = refer;
                req.Headers.Add("Origin", origin);
                req.Headers.Add("Pragma", "no-cache");
                req.ContentLength = datas.Length;
                req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.13) Gecko/20101203 Firefox/3.6.13";
                req.Timeout = timeout;
                req.Proxy = null;
                req.CookieContainer = cc;
                Stream sreq = req.GetRequestStream();
                sreq.Write(datas, 0, datas.Length);
                sreq.Close();
                httpResp = req.GetResponse() as HttpWebResponse;
                if (httpResp != null && cc != null)
                {
                    cc.Add(httpResp.Cookies); //Cookie
                }
                s = httpResp.GetResponseStream();
                if (httpResp.ContentEncoding.ToLower().Contains("gzip"))
                {
                    s = new GZipStream(s, CompressionMode.Decompress);
                }
                ms = new MemoryStream();
                int i = 0;
                byte[] items = new byte[10240];
                do
                {
                    i = s.Read(items, 0, 10240);
                    ms.Write(items, 0, i);
                } while (i > 0);
                buffer = ms.ToArray();
                strResult = encoding.GetString(buffer);
            }
            catch (Exception ex)
            {
                App.Log.OutputInfo(url);
                App.Log.OutputException(ex);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
                if (s != null)
                {
                    s.Close();
                }
                if (httpResp != null)
                {
                    httpResp.Close();
                }
                if (req != null)
                {
                    req.Abort();
                }
            }
            // Failure gives "".
            return strResult;
        }

        private static Boolean CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts the certificate only when the policy check reports no errors.
            return errors == SslPolicyErrors.None;
        }


        /// <summary>
        /// 获取满足正则表达式的文本块
        /// </summary>
        /// <param name="content"></param>
        /// <param name="regex"></param>
        /// <returns></returns>
        public static string getBlockContent(string content, string regex)
        {
            // The match is case-sensitive and the regex is compiled on every call. An invalid
            // pattern throws to the caller, unlike RegexHelper.
            Regex reg = new Regex(regex, RegexOptions.Compiled);
            Match match = reg.Match(content);
            if (match.Success)
            {
                return match.Value;
            }
            return "";
        }


        /// <summary>
        /// 向Url编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < byStr.Length; i++)
            {
                // Encodes every byte, letters and digits included, as lowercase hex. For example,
                // "a中" becomes "%61%e4%b8%ad".
                sb.Append(@"%" + System.Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
            }
            return (sb.ToString());
        }


        /// <summary>
        /// 获取本机IP（外网）
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {            
            // Takes the first run of digits and dots that follows a '['. A failed request gives
            // "", so the result is "".
            string s=getBlockContent(getStringDataFromUrl("http://iframe.ip138.com/ic.asp", "", (CookieContainer)null), @"(?<=\[)([\d|.]+)");
            return s;
        }


    }

    public class ResponseData
    {
        public ResponseData()
        {
            // RawData is left null.
            this.ErrorCode = ErrorCode.None;
            this.Cookie = "";
            Data="";
        }

        /// <summary>
        /// 通信状态码
        /// </summary>
        public ErrorCode ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// 结果数据
        /// </summary>
        public string Data
        {
            get;
            set;
        }

        /// <summary>
        /// 返回的Cookie
        /// </summary>
        public string Cookie
        {
            get;
            set;
        }

        public byte[] RawData
        {
            get;
            set;
        }
    }
}
