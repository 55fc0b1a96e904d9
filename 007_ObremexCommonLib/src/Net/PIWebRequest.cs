/*
 * Sends HTTP GET and POST requests with HttpWebRequest and reads each whole response body into
 * memory, unpacking gzip. It hands the body back as a string, writes it to a file, or returns the
 * Location target of a redirect. The public getStringData, PostData, Download2File and
 * RequestMovedUrl overloads are retry wrappers around three workers: RequestRawData for GET
 * bodies, the protected PostData for POST, and the ResponseData form of RequestMovedUrl. Each
 * worker copies this instance's settings onto a new request, catches and logs exceptions, and
 * reports failure as an empty result or a ResponseData.ErrorCode. TLS choice and the certificate
 * callback are written to process-wide ServicePointManager state, and CancelDownload is static, so
 * both reach every request in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using System.Net.Security;
using System.Collections;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// The settings are mutable instance state that the request methods read, and sometimes change,
    /// so one instance carries its choices from one call to the next.
    /// </summary>
    public class PIWebRequest
    {
        /// <summary>
        /// Gives usable defaults, so a new instance can send requests without further setup.
        /// </summary>
        public PIWebRequest()
        {
            Timeout = 10000;
            IOTimeout = 10000;
            Headers = new Hashtable();
            ContentType = "application/x-www-form-urlencoded";
            UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/31.0.1650.63 Safari/537.36";
            Accept = "*/*";
            KeepAlive = true;
            // Process-wide limit; RequestRawData later raises it to int.MaxValue, so the value in
            // force depends on whether a GET has already been sent.
            ServicePointManager.DefaultConnectionLimit = 200;
            // Only RequestRawData applies this, and only to https URLs; POST and RequestMovedUrl
            // requests keep HttpWebRequest's own default version.
            ProtocolVersion = HttpVersion.Version10;
            ProxyType pt;
            // A missing or unparsable ProxyType config value falls back to None.
            ProxyType = Enum.TryParse(Global.config.getValue("ProxyType"), out pt) ? pt : ProxyType.None;
        }
        
        public string AuthorizationData { get; set; } //授权数据
        public string Refer { get; set; } //Refer
        public string Accept { get; set; } //accept
        public string ContentType { get; set; } //内容类型
        public bool KeepAlive { get; set; } //是否持续连接
        public Version ProtocolVersion { get; set; } //协议类型
        public int Timeout { get; set; } //超时时间
        public int IOTimeout { get; set; } //超时时间
        public string UserAgent { get; set; } //用户代理
        public Hashtable Headers { get; set; } //头标记
        public bool IsUserProxy { get; set; } //是否使用代理
        public ProxyType ProxyType { get; set; } //代理类型：None 不用代理（IsUserProxy 时用系统代理），IE 系统代理，Custom 配置的代理
        /// <summary>
        /// Read only by RequestRawData, which then ORs Tls12 into the process-wide protocol set for
        /// https requests.
        /// </summary>
        public bool IsUseFramework45Tls12 { get; set; } //https 请求允许 TLS 1.2
        public bool IsAllowAutoRedirect { get; set; } //自动重定向
        public bool IsAutoExtName { get; set; } //下载时按响应自动取扩展名
        /// <summary>
        /// Chooses which protocol the workers force before sending. The protocol-switching
        /// getStringData overload overwrites it and leaves it at the last protocol it tried.
        /// </summary>
        public FW2SecurityProtocol SecurityProtocol { get; set; }
        public CookieManager CookieManager { get; set; }

        /// <summary>
        /// Turns on the delayed retries that the getStringData and RequestMovedUrl wrappers make
        /// after a 403 (ErrorCode.Forbidden).
        /// </summary>
        public bool ForbiddenRetry { get; set; }
        /// <summary>
        /// Number of extra 403 retries; at zero or below, none are made even when ForbiddenRetry is
        /// set.
        /// </summary>
        public int ForbiddenRetryCount { get; set; }

        //按 ProxyType 设置代理
        private void SetProxy(HttpWebRequest request)
        {
            // Custom builds a new proxy for each request from CustomProxy.CreateInstance. IE, and
            // None with IsUserProxy, leave the request's default proxy in place, which is the
            // system proxy.
            if (ProxyType == ProxyType.Custom)
            {
                request.Proxy = CustomProxy.CreateInstance();
            }
            else if (ProxyType == ProxyType.None && !IsUserProxy)
            {
                // A null proxy sends the request directly and bypasses any system proxy.
                request.Proxy = null;
            }
        }

        //设置http请求头
        public void SetHeaderValue(string k, string v)
        {
            if (Headers.ContainsKey(k))
            {
                Headers[k] = v;
            }
            else
            {
                Headers.Add(k, v);
            }
        }

        /// <summary>
        /// Static, so setting it stops the read loops of every instance. It stays set until
        /// cleared, and meanwhile each GET or POST gives no data.
        /// </summary>
        public static bool CancelDownload { get; set; }

       /// <summary>
       /// Makes one GET and repeats it up to ForbiddenRetryCount times while the result is a 403
       /// and ForbiddenRetry is set. Once a request succeeds, the remaining loop passes send
       /// nothing more. cookie_response is the Set-Cookie header of the last request, or "". A body
       /// that is still null gives "".
       /// </summary>
       protected string getStringData(string url,Cookie cookie, Encoding encoding,out string cookie_response)
       {
            string data = "";
            var responseData = RequestRawData(url, cookie);
            for (int i = 0; i < ForbiddenRetryCount; i++)
            {
                if (responseData.ErrorCode == ErrorCode.Forbidden && ForbiddenRetry)
                {
                    // Back-off grows with each pass: i = 0 waits 4000 ms, i = 1 waits 6000 ms, i =
                    // 2 waits 8000 ms. With a count of 3 and a server that always answers 403, the
                    // call blocks about 18 s and sends four requests.
                    Thread.Sleep(1000 * (i + 2) * 2);
                    responseData = RequestRawData(url, cookie);
                }
            }
            cookie_response = responseData.Cookie;
            if (responseData.RawData== null)
                return data;
         
           return   encoding.GetString(responseData.RawData);
       }

       /// <summary>
       /// Makes up to retryCount attempts through the 403-retrying path and returns the first
       /// non-empty body. Zero or fewer attempts return "" and leave cookie_response as "".
       /// </summary>
       public string getStringData(string url, Cookie cookie, string encodingName, int retryCount,out string cookie_response)
       {
           cookie_response = "";
         
        for (var i = 1; i <= retryCount; i++)
        {
            // GetEncoding runs outside the worker's try block, so an unknown encoding name throws
            // to the caller instead of being logged.
            var data = getStringData(url, cookie, Encoding.GetEncoding(encodingName), out cookie_response);
            if (!string.IsNullOrEmpty(data))
                return data;
        }
        return "";
       }
        //自动处理
        public string getStringData(string url,Cookie cookie, Encoding encoding)
        {
            string data = "";
            var responseData = RequestRawData(url, cookie);
          
            if (responseData.ErrorCode == ErrorCode.SendFailure)
            {
                // The order is SSL3, then Tls10, then Tls12. If SecurityProtocol is Tls10, for
                // example, the retries use SSL3 and then Tls12. If it is None or any value not
                // listed, all three are tried.
                ArrayList list = new ArrayList();
                list.Add(FW2SecurityProtocol.SSL3);
                list.Add(FW2SecurityProtocol.Tls10);
                list.Add(FW2SecurityProtocol.Tls12);
                foreach (FW2SecurityProtocol p in list)
                {
                    if (SecurityProtocol ==p )
                    {
                        // Breaking right after Remove is needed, because continuing to enumerate
                        // an ArrayList after changing it throws InvalidOperationException.
                        list.Remove(p);
                        break;
                    }
                }
                
                foreach (FW2SecurityProtocol p in list)
                {
                    // Changes the instance setting for good. For https, RequestRawData has no
                    // Tls12 case, so a Tls12 attempt keeps the earlier global protocol and ORs
                    // Tls12 into it; after an SSL3 attempt, for example, the set becomes Ssl3 plus
                    // Tls12.
                    SecurityProtocol = p;
                    responseData = RequestRawData(url, cookie);
                    if (responseData.RawData != null)
                        break;
                }
            }
            if (responseData.RawData== null)
                return data;

            return encoding.GetString(responseData.RawData);
         
        }
         
         

        //直接获取该页面的源码字符串: string
        public string getStringData(string url, Cookie cookie, string encodingName = "utf-8",int retryCount=2)
        {
            for (var i = 1; i <= retryCount; i++)
            {
                var data = getStringData(url, cookie, Encoding.GetEncoding(encodingName));
                if (!string.IsNullOrEmpty(data))
                    return data;
            }
            return "";
        }

        //isAutoProtocol：发送失败时是否换用其它安全协议重试
        public string getStringData(string url, Cookie cookie, string encodingName, int retryCount, bool isAutoProtocol)
        {
            string cookie_response = "";
            return getStringData(url, cookie, encodingName, retryCount, out cookie_response, isAutoProtocol);
        }

        /// <summary>
        /// First runs retryCount attempts with 403 retries. If that gives nothing and
        /// isAutoProtocol is set, it runs retryCount more attempts that switch protocols.
        /// cookie_response comes only from the first phase.
        /// </summary>
        public string getStringData(string url, Cookie cookie, string encodingName, int retryCount, out string cookie_response, bool isAutoProtocol)
        {
            string data = getStringData(url, cookie, encodingName, retryCount, out cookie_response);
            if (string.IsNullOrEmpty(data) && isAutoProtocol)
                data = getStringData(url, cookie, encodingName, retryCount);
            return data;
        }

        /// <summary>
        /// A POST sends an empty body with two attempts and ignores isAutoProtocol. A GET gets two
        /// attempts.
        /// </summary>
        public string getStringData(string url, Cookie cookie, string encodingName, RequestMethod method, bool isAutoProtocol)
        {
            if (method == RequestMethod.Post)
                return PostData(url, "", cookie, encodingName);
            return getStringData(url, cookie, encodingName, 2, isAutoProtocol);
        }
       
        //下载到特定的文件
        public bool Download2File(string url, string filepath,int retryCount=2)
        {
            var errCode= ErrorCode.None;
            return Download2File(url, filepath, null,out errCode, retryCount);    
        }

     
        //下载到特定的文件
        public bool Download2File(string url, string filepath,Cookie cookie,int retryCount= 2, bool isAppend = false, int failedLength = 0)
        {
            var errCode = ErrorCode.None;
            return Download2File(url, filepath, cookie, out errCode, retryCount, isAppend, failedLength);
        }

        //下载大文件到特定的文件（整个响应先读入内存，与 Download2File 相同）
        public bool Download2BigFile(string url, string filepath, Cookie cookie, int retryCount = 2)
        {
            return Download2File(url, filepath, cookie, retryCount);
        }

        //下载到特定的文件
        public bool Download2File(string url, string filepath, Cookie cookie,out ErrorCode error_code, int retryCount = 2, bool isAppend = false, int failedLength = 0)
        {
            error_code = ErrorCode.None;
            ResponseData response = new ResponseData();
            for (var i = 1; i <= retryCount; i++)
            {
                response = RequestRawData(url,cookie);
                if (response!=null && response.RawData !=null)
                    break ;
            }
            error_code = response.ErrorCode;
            var data = response.RawData;
            if (data == null)
                return false;
            // The body must be strictly longer than failedLength. With failedLength 1000, a
            // 1000-byte body returns false, and with the default of 0 an empty body also fails.
            if (data.Length <= failedLength)
            {
                return false; //此时数据的长度还没文件本身的长度长，实际下载失败
            }
            if (data == null)
                return false;
            // The result is whatever File.WriteFileContent reports. isAppend chooses between
            // adding to the file and replacing it.
            return IO.File.WriteFileContent(filepath, data, isAppend);
            
        }
 
        //发送PostData
        protected string PostData(string url, string data, Cookie cookie, string encode,out string cookie_response)
        {
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            Stream respStream = null;
            MemoryStream ms = null;
            byte[] arrayRes = null;
            string content = "";
            cookie_response = "";
            try
            {
                var encoding = Encoding.GetEncoding(encode);
                var bytes = Encoding.UTF8.GetBytes(data);
           
                 if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                 {
                     // For https this first allows TLS 1.0 to 1.2 process-wide. The switch below
                     // can narrow that to Ssl3 or Tls alone, while Tls12 and None keep it.
                     ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                     System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    request = WebRequest.Create(url) as HttpWebRequest;
                    request.AllowAutoRedirect = true;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                }
                //设置安全协议
                switch (SecurityProtocol)
                {
                    case FW2SecurityProtocol.SSL3:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                        break;
                    case FW2SecurityProtocol.Tls10:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                        break;
                    case FW2SecurityProtocol.None:
                        break;
                }
                
                request.Method = "POST";
                request.ContentType = ContentType;
                request.KeepAlive = true;
                request.Accept = Accept;
                request.Referer = Refer;
                request.ContentLength = bytes.Length;
                request.UserAgent = UserAgent;
                request.Timeout = Timeout;
                // Turning off Expect: 100-continue sends the body at once, without waiting for the
                // server to allow it.
                request.ServicePoint.Expect100Continue = false;
                SetProxy(request);
                foreach (DictionaryEntry entry in Headers)
                {
                    // HttpWebRequest refuses some header names through Headers.Add, Content-Type
                    // and User-Agent among them. Such an entry is logged and skipped, and the POST
                    // goes on.
                    try
                    {
                        request.Headers.Add(entry.Key.ToString(),
                            entry.Value.ToString());
                    }

                    catch (Exception baseEx)
                    {
                        Log.OutputInfo(entry.Value.ToString());
                        Log.OutputException(baseEx);
                    }
                }
                //添加cookie
                if (cookie != null)
                {
                    request.Headers.Add("Cookie", cookie.CookieString);
                }
                // The whole body is written and the stream closed before GetResponse, and the
                // count must equal the ContentLength set above.
                var outstream = request.GetRequestStream();
                outstream.Write(bytes, 0, bytes.Length);
                outstream.Close();
                // GetResponse throws a WebException for error statuses, so a 4xx or 5xx reply ends
                // up as "" through the catch.
                response = (HttpWebResponse)request.GetResponse();
                if (response != null)
                {
                    cookie_response = response.Headers["Set-Cookie"];
                }
                respStream = response.GetResponseStream();
                // Only gzip is unpacked; any other content encoding is returned as raw bytes.
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                    respStream = new GZipStream(respStream, CompressionMode.Decompress);
                ms = new MemoryStream();
                int count = 0;
                var buffer = new Byte[10240];
                // Reads 10240-byte blocks until the stream ends. A zero-byte read writes nothing
                // and then exits.
                while (!CancelDownload)
                {
                    count = respStream.Read(buffer, 0, 10240);
                    ms.Write(buffer, 0, count);
                    if (count <= 0)
                        break;
                }
                arrayRes = ms.ToArray();
                // A cancelled read is cut short, so it gives no content.
                if (!CancelDownload) content = encoding.GetString(arrayRes);
            }
            catch (Exception ex)
            {
                Log.OutputInfo(url);
                Log.OutputException(ex);

            }
            finally
            {
                // Closes in reverse order of creation, and Abort frees the connection even when an
                // exception left the response unread.
                if (ms != null)
                {
                    ms.Close();
                }
                if (respStream != null)
                {
                    respStream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
            return content;

        }

        /// <summary>
        /// Makes up to retryCount POSTs and returns the first non-empty body; the response cookie
        /// is discarded.
        /// </summary>
        public string PostData(string url, string data, Cookie cookie = null, string encodingName= "utf-8",int retryCount = 2)
        {
            string cookie_response = "";
            for (var i = 1; i <= retryCount; i++)
            {

                var response = PostData(url, data,cookie, encodingName,out cookie_response);
                if (!string.IsNullOrEmpty(response))
                    return response;
            }
            return "";
         
        }

        //验证SSL
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }


        /// <summary>
        ///  请求返回的Moved URL
        /// </summary>
        public string RequestMovedUrl(string url, out string cookie_string, int retry_count = 2, Cookie cookie = null )
        {
            cookie_string = ""; 
            var data = "";
            for (var i = 0; i < retry_count; i++)
            {
                var responseData = RequestMovedUrl(url, out cookie_string,cookie);
                for (int j= 0;j < ForbiddenRetryCount; j ++ )
                {
                    if (responseData.ErrorCode == ErrorCode.Forbidden && ForbiddenRetry)
                    {
                        Thread.Sleep(1000*(j+2) * 2);
                        responseData = RequestMovedUrl(url, out cookie_string, cookie);
                    }
                    
                }
                if (!string.IsNullOrEmpty(responseData.Data))
                {
                    data = responseData.Data;
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// 真正实现获取请求返回的Moved URL
        /// </summary>
        public ResponseData RequestMovedUrl(string url, out string cookie_string,  Cookie cookie = null)
        {
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            cookie_string = "";
            var responseData = new ResponseData();
            try
            {
                //设置安全协议
                switch (SecurityProtocol)
                {
                    case FW2SecurityProtocol.SSL3:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                        break;
                    case FW2SecurityProtocol.Tls10:
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                        break;
                    case FW2SecurityProtocol.None:
                        break;
                }
                request = (HttpWebRequest)WebRequest.Create(url);
                //加载http设置
                request.Method = "GET";
                request.ContentType = ContentType;
                request.KeepAlive = KeepAlive;
                request.Accept = Accept;
                request.Referer = Refer;
                request.UserAgent = UserAgent;
                request.Timeout = Timeout;
                // Data is filled only when the reply itself is a 302. With auto redirect on, the
                // request follows the redirect instead, so getting the target needs
                // IsAllowAutoRedirect left false, its default.
                request.AllowAutoRedirect = IsAllowAutoRedirect;
                SetProxy(request);
               
                foreach (DictionaryEntry entry in Headers)
                {

                    // Unlike POST, a refused header name throws here and falls to the outer catch,
                    // so the call returns with no Location.
                    request.Headers.Add(entry.Key.ToString(),entry.Value.ToString());
                }
                if (!string.IsNullOrEmpty(Refer))
                {
                    request.Referer = Refer;
                }
                request.Timeout = Timeout;
                request.ReadWriteTimeout = IOTimeout;
                if (!string.IsNullOrEmpty(AuthorizationData))
                {
                    request.Headers.Add("Authorization", "Basic " + AuthorizationData);
                }
                //添加cookie
                if (cookie != null)
                {
                    request.Headers.Add("Cookie", cookie.CookieString);
                }
                response = (HttpWebResponse)request.GetResponse();
                if (response != null)
                {
                    cookie_string = response.Headers["Set-Cookie"];
                }
                // Only 302 Found counts; 301, 303 and 307 replies leave Data unset.
                if (response.StatusCode == HttpStatusCode.Found && response.Headers["Location"] != null)
                {
                    responseData.Data = response.Headers["Location"];
                }
              
            }
            catch (WebException webEx)
            {
                Log.OutputException(webEx);
                Log.OutputInfo(url);
                switch (webEx.Status)
                {
                    case WebExceptionStatus.SendFailure:
                        responseData.ErrorCode = ErrorCode.SendFailure;
                        break;
                    case WebExceptionStatus.ProtocolError:
                        // A 403 is recognised by its status number in the exception message. That
                        // ErrorCode is what triggers the wrapper's delayed retries.
                        if (webEx.Message.Contains("403"))
                        {
                            responseData.ErrorCode = ErrorCode.Forbidden;
                        }
                        break;
                }
            }
            catch (Exception baseEx)
            {
                Log.OutputException(baseEx);
                Log.OutputInfo(url);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
            return responseData;
        }

        //wap相应 :获取要求跳转的最终Url
        //url为Wap的Url
        public string GetMovedUrl(string url, Cookie cookie = null)
        {
            var cookie_string = "";
            return RequestMovedUrl(url, out cookie_string,cookie).Data;
        }

        //请求获取原始的原始数据: byte[]
        protected ResponseData RequestRawData(string url, Cookie cookie)
        {
            var responseData = new ResponseData();
            // The https check uses the raw string, while UriBuilder below adds an http scheme to a
            // URL that has none.
            bool isHTTPS = url.StartsWith("https", StringComparison.OrdinalIgnoreCase);
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            Stream respStream = null;
            MemoryStream ms = null;
            try
            {
                var uri = new UriBuilder(url).Uri;
                if (isHTTPS)//https
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    request = WebRequest.Create(uri) as HttpWebRequest;
                    request.ProtocolVersion = ProtocolVersion;

                    //设置安全协议
                    switch (SecurityProtocol)
                    {
                        case FW2SecurityProtocol.SSL3:
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                            break;
                        case FW2SecurityProtocol.Tls10:
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                            break;
                        case FW2SecurityProtocol.None:
                            // None allows TLS 1.0 to 1.2; Tls12 has no case here and is added by
                            // the check below.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                            break;
                    }
                    if (IsUseFramework45Tls12 || SecurityProtocol == FW2SecurityProtocol.Tls12)
                    {
                        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                    }
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(uri);
                }
                // Removes the process-wide connection cap and the per-host cap, replacing the 200
                // set in the constructor.
                ServicePointManager.DefaultConnectionLimit = int.MaxValue;
                request.ServicePoint.ConnectionLimit = int.MaxValue;
                request.Method = "GET";
                request.ContentType = ContentType;
                request.KeepAlive = KeepAlive;
                request.Accept = Accept;
                request.Referer = Refer;
                request.UserAgent = UserAgent;
                request.Timeout = Timeout;
                request.AllowAutoRedirect = IsAllowAutoRedirect;
                SetHeaderValue("Pragma", "no-cache");
                SetProxy(request);
                foreach (DictionaryEntry entry in Headers)
                {
                    var key = entry.Key.ToString();
                    var val = entry.Value.ToString();
                    // A User-Agent entry is copied into the property rather than sent, but
                    // request.UserAgent was already set above. Headers["User-Agent"] = "X"
                    // therefore first takes effect on the next request.
                    if (key == "User-Agent")
                    {
                        UserAgent = val;
                        continue;
                    }
                    request.Headers.Add(entry.Key.ToString(),
                        entry.Value.ToString());
                }
                if (!string.IsNullOrEmpty(Refer))
                {
                    request.Referer = Refer;
                }
                request.Timeout = Timeout;
                request.ReadWriteTimeout = IOTimeout;
                if (!string.IsNullOrEmpty(AuthorizationData))
                {
                    request.Headers.Add("Authorization", "Basic " + AuthorizationData);
                }
                //添加cookie
                if (cookie != null)
                {
                    request.Headers.Add("Cookie", cookie.CookieString);
                }
                response = (HttpWebResponse)request.GetResponse();
                if (response != null)
                {
                    // Stores "" when the reply has no Set-Cookie header, so callers never see null
                    // from here.
                    responseData.Cookie = response.Headers["Set-Cookie"] ?? "";
                }
                respStream = response.GetResponseStream();
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                    respStream = new GZipStream(respStream, CompressionMode.Decompress);
                ms = new MemoryStream();
                int count = 0;
                var buffer = new Byte[10240];
                while (!CancelDownload)
                {
                    count = respStream.Read(buffer, 0, 10240);
                    ms.Write(buffer, 0, count);
                    if (count <= 0)
                        break;
                }
                var arrayRes = ms.ToArray();
                // A cancelled read is cut short, so it gives no data.
                if (!CancelDownload) responseData.RawData = arrayRes;
            }
            catch (WebException webEx)
            {
                Log.OutputException(webEx);
                Log.OutputInfo(url);
                // Every WebException starts as Unknown, including timeouts and name failures. Send
                // failures, 403 and 404 are then narrowed by status and message text.
                responseData.ErrorCode = ErrorCode.Unknown;
                switch (webEx.Status)
                {
                    case WebExceptionStatus.SendFailure:
                        responseData.ErrorCode = ErrorCode.SendFailure;
                        break;
                    case WebExceptionStatus.ProtocolError:
                        if (webEx.Message.Contains("403"))
                        {
                            responseData.ErrorCode = ErrorCode.Forbidden;
                        }
                        else if (webEx.Message.Contains("404"))
                        {
                            responseData.ErrorCode = ErrorCode.NotFound;
                        }
                        break;
                }
               
            }
            catch (Exception baseEx)
            {
                // Non-web exceptions are only logged, leaving ErrorCode at whatever ResponseData
                // starts with.
                Log.OutputException(baseEx);
                Log.OutputInfo(url);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
                if (respStream != null)
                {
                    respStream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    // Abort runs even after a full read, so this connection is never handed back
                    // for reuse by a later request.
                    request.Abort();
                }
            }
            return responseData;

        }
    }
}
