/*
 * Wraps HttpWebRequest for simple requests whose response body comes back as a decoded string,
 * plus a lookup of the address a request ends up at. Each public request method builds a fresh
 * request and passes it to set_params, which applies process-wide ServicePointManager settings,
 * the configured proxy and the header values queued through SetHeaderValue. The method then reads
 * the response. Header entries and the underscore-prefixed option fields live on the instance and
 * are reused by every later request. Results and failures are reported through LastestRR, Global
 * logging and Global.Tip, so postData and getStringData return an empty string instead of
 * throwing.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Renretec.Net.Web
{
    /// <summary>
    /// Holds the outcome of a request; all three fields start as empty strings rather than null.
    /// </summary>
    public class DMRequestResult
    {
        public string content = "";
        public string error = "";
        public string code = "";
        public DMRequestResult()
        {
        }
    }

    public class DMHttpRequest
    {
        /// <summary>
        /// Written by postData and getStringData but never reset between calls, so a field keeps an
        /// earlier value until a later call overwrites it.
        /// </summary>
        public DMRequestResult LastestRR = new DMRequestResult();
        /// <summary>
        /// Checked before each chunk is read; once true, reading stops and whatever was collected
        /// is still decoded, and because nothing clears it, later calls return an empty string.
        /// </summary>
        public bool IsAbortRequest = false;

        /// <summary>
        /// Installed globally by set_params; accepts the server certificate only when no SSL policy
        /// error was reported.
        /// </summary>
        private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues a header for every later request: null or empty keys are ignored and an existing
        /// identical key is replaced, but Hashtable keys are case-sensitive, so "Accept" and
        /// "accept" become two entries.
        /// </summary>
        public void SetHeaderValue(string k, string v)
        {
            if (string.IsNullOrEmpty(k)) return;
            if (Headers.ContainsKey(k))
            {
                Headers[k] = v;
                return;
            }
            Headers.Add(k, v);
        }

        private void set_params(HttpWebRequest hreq, string cookie)
        {
            // These ServicePointManager assignments are process-wide, so they affect every request
            // in the application, not only this instance's.
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            // A null _spt leaves whatever protocol setting is already in effect.
            if (_spt.HasValue)
            {
                ServicePointManager.SecurityProtocol = _spt.Value;
            }
            ServicePointManager.CheckCertificateRevocationList = false;
            hreq.ServicePoint.ConnectionLimit = 10240;
            if (!string.IsNullOrEmpty(cookie))
            {
                hreq.Headers.Add("Cookie", cookie);
            }
            else
            {
                hreq.Headers.Remove("Cookie");
            }
            DoProxy(hreq);
            // Four header names, matched case-insensitively, are copied into the option fields and
            // applied through typed properties below; if two entries differ only in case,
            // Hashtable enumeration order decides which value wins.
            IDictionaryEnumerator en = Headers.GetEnumerator();
            while (en.MoveNext())
            {
                string key = en.Key.ToString();
                string value = en.Value.ToString();
                string keylow = key.ToLower();
                switch(keylow)
                {
                    case "user-agent":
                        _ua = value;
                        break;
                    case "accept":
                        _accept = value;
                        break;
                    case "referer":
                        _refer = value;
                        break;
                    case "content-type":
                        _content_type = value;
                        break;
                    default:
                        // Every other header is written through the reflection helper.
                        SetHeaderValue(hreq.Headers, en.Key.ToString(), en.Value.ToString());
                        break;
                }
            }
            hreq.ContentType = this._content_type;
            hreq.Accept = this._accept;
            hreq.Referer = _refer;
            hreq.UserAgent = this._ua;
            hreq.ProtocolVersion = this._version;
            // Both timeouts are in milliseconds; the defaults of 10000 give ten seconds for the
            // response and for each stream read or write.
            hreq.Timeout = this._timeout;
            hreq.ReadWriteTimeout = this._io_timeout;
            hreq.AllowAutoRedirect = this._is_allow_auro_redirect;
            // A non-empty _connection is applied and the method returns early, so KeepAlive is
            // then left at its default.
            if (!string.IsNullOrEmpty(_connection))
            {
                hreq.Connection = this._connection;
                return;
            }
            hreq.KeepAlive = this._keepalive;
            return;
        }

        /// <summary>
        /// Sends data as a POST regardless of _method. The body is always encoded as UTF-8, while
        /// charset only selects how the response bytes are decoded, so both must agree with what
        /// the server expects.
        /// </summary>
        public string postData(string url, string data, string charset, string cookie = "")
        {
            string result = "";
            string url_str = url;
            HttpWebResponse response = null;
            HttpWebRequest hreq = null;
            Stream responseStream = null;
            Stream m_streamRecvStrea = null;
            MemoryStream ms = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(charset);
                System.Uri u = new UriBuilder(url_str).Uri;
                hreq = (HttpWebRequest)WebRequest.Create(u);
                hreq.Method = "POST";
                byte[] postdatabyte = System.Text.Encoding.UTF8.GetBytes(data);
                // ContentLength must be set before GetRequestStream is opened; it is the UTF-8
                // byte count, not the character count.
                hreq.ContentLength = postdatabyte.Length;
                set_params(hreq, cookie);
                Stream stream = hreq.GetRequestStream();
                stream.Write(postdatabyte, 0, postdatabyte.Length);
                stream.Close();
                // GetResponse throws WebException for error statuses such as 404, so
                // LastestRR.code is only set here for responses it returns.
                response = (HttpWebResponse)hreq.GetResponse();
                LastestRR.code = response.StatusCode.ToString();
                responseStream = response.GetResponseStream();
                // Only gzip is decompressed; any other Content-Encoding is read as the raw bytes.
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                {
                    m_streamRecvStrea = new GZipStream(responseStream, CompressionMode.Decompress);
                }
                ms = new MemoryStream();
                int read = 0;
                byte[] readbuffer = new byte[10240];
                // Reads 10240-byte chunks into memory until a read returns zero or an abort is
                // requested.
                while (!this.IsAbortRequest)
                {
                    if (m_streamRecvStrea != null)
                    {
                        read = m_streamRecvStrea.Read(readbuffer, 0, 10240);
                    }
                    else
                    {
                        read = responseStream.Read(readbuffer, 0, 10240);
                    }
                    // Writing a zero-length chunk is harmless, so the end-of-stream check can come
                    // after the write.
                    ms.Write(readbuffer, 0, read);
                    if (read <= 0)
                    {
                        break;
                    }
                }
                // An empty 302 response is flagged with error "302"; it only reaches here when
                // _is_allow_auro_redirect is false.
                if (ms.Length == 0 && response.StatusCode == HttpStatusCode.Found)
                {
                    LastestRR.error = "302";
                }
                result = encoding.GetString(ms.ToArray());
            }
            catch (WebException wex)
            {
                // Logs message, status and url; LastestRR.code is left as it was, and result stays
                // empty.
                string exinfo = string.Format("{0} - Status:{1} 地址:{2}", wex.Message, wex.Status.ToString(), url_str);
                Global.logs.AddDebug(exinfo, true);
                Global.Tip = wex.Message;
                LastestRR.error = wex.Message;
            }
            catch (Exception ex)
            {
                string exinfo = string.Format("{0} - 地址:{1}", ex.Message, url_str);
                Global.logs.AddDebug(exinfo, true);
                Global.Tip = ex.Message;
                LastestRR.error = ex.Message;
                // Failures are classified by message text, matching both the localized and the
                // English wording of the unsupported-protocol message.
                if (ex.Message.Contains("EOF"))
                {
                    LastestRR.code = "SendFailure";
                }
                else if (ex.Message.Contains("不支持请求的安全协议") || ex.Message.Contains("security protocol is not supported")) 
                {
                    LastestRR.code = "NoSupportSP";
                }
            }
            finally
            {
                // Cleanup runs innermost first: buffer, decompressor, response stream, response,
                // then Abort on the request so its connection is not held.
                if (ms != null)
                {
                    ms.Close();
                }
                if (m_streamRecvStrea != null)
                {
                    m_streamRecvStrea.Close();
                    m_streamRecvStrea.Dispose();
                }
                if (responseStream != null)
                {
                    responseStream.Close();
                    responseStream.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (hreq != null)
                {
                    hreq.Abort();
                }
            }
            return result;
        }

        /// <summary>
        /// Reads proxy settings from Global.config on every request rather than caching them.
        /// </summary>
        protected void DoProxy(HttpWebRequest hreq)
        {
            string exp = Global.config.getValue("ProxyExceptDomain");
            if (!string.IsNullOrEmpty(exp))
            {
                // Entries are matched as substrings of the host, so "example.com" also matches
                // "api.example.com"; an empty entry, as from a trailing comma, matches every host
                // and disables the proxy for all requests.
                string[] exs = exp.Split(',');
                foreach (string e in exs)
                {
                    if (hreq.Host.Contains(e))
                    {
                        hreq.Proxy = null;
                        return;
                    }
                }
            }
            string p_type = Global.config.getValue("ProxyType");
            // Any other ProxyType value, including an empty one, leaves the request's default
            // proxy in place.
            switch (p_type)
            {
                case "Custom":
                    hreq.Proxy = CustomProxy.CreateInstance();
                    break;
                case "None":
                    hreq.Proxy = null;
                    break;
            }
            return;
        }


        /// <summary>
        /// Writes straight into the non-public InnerCollection, skipping the checks the public Add
        /// applies to restricted header names; if that property does not exist, the header is
        /// silently not set.
        /// </summary>
        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                collection[name] = value;
            }
        }

        public string _ua = "";
        /// <summary>
        /// Defaults to allowing TLS 1.0, 1.1 and 1.2; set to null to keep the process-wide setting.
        /// </summary>
        public SecurityProtocolType? _spt = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        /// <summary>
        /// Used by getStringData and RequestMovedUrl; postData always uses POST.
        /// </summary>
        public string _method = "GET";
        public string _content_type = "";
        public string _accept = "";
        public string _refer = "";
        public Version _version = HttpVersion.Version11;
        public int _timeout = 10000;
        public int _io_timeout = 10000;
        public bool _is_allow_auro_redirect = true;
        public string _connection = "";
        public bool _keepalive = true;
        /// <summary>
        /// Persists across requests; entries are only replaced, never removed.
        /// </summary>
        private Hashtable Headers = new Hashtable();

        /// <summary>
        /// Sends a body-less request using _method and decodes the response with charset; error
        /// handling and LastestRR updates match postData.
        /// </summary>
        public string getStringData(string url, string charset, string cookie = "")
        {
            string result = "";
            string url_str = url;
            HttpWebResponse response = null;
            HttpWebRequest hreq = null;
            Stream responseStream = null;
            Stream m_streamRecvStrea = null;
            MemoryStream ms = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(charset);
                System.Uri u = new UriBuilder(url_str).Uri;
                hreq = (HttpWebRequest)WebRequest.Create(u);
                hreq.Method = _method;
                set_params(hreq, cookie);
                response = (HttpWebResponse)hreq.GetResponse();
                LastestRR.code = response.StatusCode.ToString();
                responseStream = response.GetResponseStream();
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                {
                    m_streamRecvStrea = new GZipStream(responseStream, CompressionMode.Decompress);
                }
                ms = new MemoryStream();
                int read = 0;
                byte[] readbuffer = new byte[10240];
                while (!this.IsAbortRequest)
                {
                    if (m_streamRecvStrea != null)
                    {
                        read = m_streamRecvStrea.Read(readbuffer, 0, 10240);
                    }
                    else
                    {
                        read = responseStream.Read(readbuffer, 0, 10240);
                    }

                    ms.Write(readbuffer, 0, read);
                    if (read <= 0)
                    {
                        break;
                    }
                }
                if (ms.Length == 0 && response.StatusCode == HttpStatusCode.Found)
                {
                    LastestRR.error = "302";
                }
                result = encoding.GetString(ms.ToArray());
            }
            catch (WebException wex)
            {
                string exinfo = string.Format("{0} - Status:{1} 地址:{2}", wex.Message, wex.Status.ToString(), url_str);
                Global.logs.AddDebug(exinfo, true);
                Global.Tip = wex.Message;
                LastestRR.error = wex.Message;
            }
            catch (Exception ex)
            {
                string exinfo = string.Format("{0} - 地址:{1}", ex.Message, url_str);
                Global.logs.AddDebug(exinfo, true);
                Global.Tip = ex.Message;
                LastestRR.error = ex.Message;
                if (ex.Message.Contains("EOF"))
                {
                    LastestRR.code = "SendFailure";
                }
                else if (ex.Message.Contains("不支持请求的安全协议") || ex.Message.Contains("security protocol is not supported"))
                {
                    LastestRR.code = "NoSupportSP";
                }
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
                if (m_streamRecvStrea != null)
                {
                    m_streamRecvStrea.Close();
                    m_streamRecvStrea.Dispose();
                }
                if (responseStream != null)
                {
                    responseStream.Close();
                    responseStream.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (hreq != null)
                {
                    hreq.Abort();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the address a request ends up at: the Location header of a 302, otherwise the
        /// final ResponseUri. On any failure it logs through Log and returns an empty string, and
        /// it does not touch LastestRR.
        /// </summary>
        public string RequestMovedUrl(string url, string cookie_string = "")
        {
            HttpWebResponse response = null;
            HttpWebRequest hreq = null;
            string result = "";
            try
            {
                // The url is used as given, without the UriBuilder step, so it must already carry
                // a scheme.
                hreq = (HttpWebRequest)WebRequest.Create(url);
                hreq.Method = this._method;
                set_params(hreq, cookie_string);
                response = (HttpWebResponse)hreq.GetResponse();
                if (response != null)
                {
                    cookie_string = response.Headers["Set-Cookie"];
                }
                // A 302 is only seen here when auto-redirect is off; with it on, the redirect is
                // followed and ResponseUri below holds the final address.
                if (response.StatusCode == HttpStatusCode.Found)
                {
                    if (response.Headers["Location"] != null)
                    {
                        result = response.Headers["Location"];
                    }
                    if (response.Headers["location"] != null)
                    {
                        result = response.Headers["location"];
                    }
                }
                // Fallback when there was no 302 or it had no Location, e.g. a 200 after redirects
                // yields the last requested address.
                if (string.IsNullOrEmpty(result))
                {
                    result = response.ResponseUri.AbsoluteUri;
                }
            }
            catch (WebException webex)
            {
                Log.OutputException(webex);
                Log.OutputInfo(url);
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                Log.OutputInfo(url);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
                if (hreq != null)
                {
                    hreq.Abort();
                }
            }
            return result;
        }
    }


}
