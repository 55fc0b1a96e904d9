using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// Cookie信息
    /// </summary>
    public class Cookie
    {
        /// <summary>
        /// Holds the name=value pairs of one domain. Keys are case-sensitive, and setting an
        /// existing name replaces its value.
        /// </summary>
        public Cookie()
        {
            items = new Hashtable();
        }

        /// <summary>
        /// 域名
        /// </summary>
        public string domain
        {
            get;
            set;
        }

        /// <summary>
        /// 属性：值 的分散信息存储
        /// </summary>
        private Hashtable items
        {
            get;
            set;
        }

        /// <summary>
        /// Cookie字符串格式
        /// </summary>
        public string CookieString
        {
            get
            {
                // Pairs are joined as "name=value; ", and only the final space is cut. So a=1 and
                // b=2 give "a=1; b=2;". Hashtable order is not fixed, so the pair order can vary.
                string str = "";
                foreach (DictionaryEntry item in items)
                {
                    string sub = string.Format("{0}={1}; ", item.Key.ToString(), item.Value.ToString());
                    str += sub;
                }
                if (!string.IsNullOrEmpty(str))
                {
                    str = str.Substring(0, str.Length - 1);
                }
                return str;
            }
        }
        
        /// <summary>
        /// 获取属性的值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetValue(string name)
        {
            // A missing name or a null value gives "".
            if (!items.Contains(name))
            {
                return "";
            }
            object obj = items[name];
            if (obj == null)
            {
                return "";
            }
            return obj.ToString();
        }


        /// <summary>
        /// 设置属性的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetValue(string name, string value)
        {
            if (items.Contains(name))
            {
                items[name] = value;
            }
            else
            {
                items.Add(name, value);
            }
        }



        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetGetCookie(string url, string name, StringBuilder data, ref int size);

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int option, IntPtr buffer, int length);

        /// <summary>
        /// 清除浏览器（IE）的会话Cookie；没有 IE 的系统上什么也不做
        /// </summary>
        public static void ClearIECookie()
        {
            try
            {
                InternetSetOption(IntPtr.Zero, 42, IntPtr.Zero, 0); // INTERNET_OPTION_END_BROWSER_SESSION
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
            }
        }

        /// <summary>
        /// 读取浏览器（IE）中某网址下的Cookie值；没有 IE 的系统上没有Cookie，返回""
        /// </summary>
        public static string GetIECookie(string url, string key)
        {
            try
            {
                int size = 4096;
                StringBuilder data = new StringBuilder(size);
                if (!InternetGetCookie(url, null, data, ref size))
                {
                    return "";
                }
                Cookie cookie = CreateInstance("", data.ToString());
                return cookie == null ? "" : cookie.GetValue(key);
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
            }
            return "";
        }

        /// <summary>
        /// 根据字符串建立Cookie对象
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="cookie_string"></param>
        /// <returns></returns>
        public static Cookie CreateInstance(string domain, string cookie_string)
        {
            if (string.IsNullOrEmpty(cookie_string))
            {
                // Null makes AppendCookie return false and leave the stored cookie as it was.
                return null;
            }

            Cookie cookie = new Cookie();
            cookie.domain = domain;
            string[] infos = cookie_string.Split(";".ToCharArray());
            foreach (string info in infos)
            {
                string[] kv = info.Split("=".ToCharArray());
                string attr = "";
                string value = "";
                if (kv.Length == 1)
                {
                    // Pieces without '=', such as flags, are skipped.
                    continue;
                }
                else if (kv.Length == 2)
                {
                    attr = kv[0].Trim();
                    value = kv[1].Trim();
                }
                else if (kv.Length > 2)
                {
                    attr = kv[0].Trim();
                    // The value keeps everything after the first '=', untrimmed. For example, "
                    // t=a=b" gives name "t" and value "a=b".
                    int index = info.IndexOf('=');
                    value = info.Substring(index + 1, info.Length - index - 1);
                }
                else
                {
                    continue;
                }
                // A later pair with the same name overwrites the earlier one.
                if (cookie.items.Contains(attr))
                {
                    cookie.items[attr] = value;
                }
                else
                {
                    cookie.items.Add(attr, value);
                }
            }
            return cookie;
        }
    }

    /// <summary>
    /// Cookie统一管理类
    /// </summary>
    public class CookieManager
    {
        /// <summary>
        /// Stores one Cookie per domain string. Lookups need an exact, case-sensitive match of the
        /// key.
        /// </summary>
        public CookieManager()
        {
            cookies = new Hashtable();
        }

        /// <summary>
        /// 所有Cookie的容器
        /// </summary>
        private Hashtable cookies
        {
            get;
            set;
        }

        /// <summary>
        /// 自动解析服务器返回
        /// 支持多个域名返回多次set-cookie
        /// </summary>
        /// <param name="cookie_string"></param>
        /// <param name="default_domain">没有 Domain= 的行记在这个域名下</param>
        public void Parse4Response(string cookie_string, string default_domain = "")
        {
            //Set-Cookie字段内分割
            if (cookies == null)
            {
                return;
            }

            // One Set-Cookie per line, or several joined by commas (as HttpWebResponse.Headers gives
            // them); a comma inside an Expires date is not followed by name=. A trailing \r is
            // removed by the Trim below.
            string[] set_cookies = Regex.Split(cookie_string, @"\n|,(?=\s*[^;,=\s]+=)");
            foreach (string set_cookie in set_cookies)
            {
                string attr = "";
                string value = "";
                string domain = default_domain;


                string[] infos = set_cookie.Split(";".ToCharArray());                
                foreach (string info in infos)
                {
                    string str = info.Trim();
                    if (str.ToUpper().StartsWith("EXPIRES=") || str.ToUpper().StartsWith("PATH="))  // 过滤掉一部分
                    {
                        // Expires and Path are dropped and never stored.
                        continue;
                    }
                    if (str.ToUpper().StartsWith("DOMAIN="))
                    {
                        // The domain is lowercased, so "Domain=.Example.com" becomes
                        // ".example.com". A line without Domain keeps "" and is stored under the
                        // empty key.
                        domain = str.ToUpper().Replace("DOMAIN=", "").ToLower();
                        continue;
                    }
                    
                    // The cookie's own name=value comes first; later pairs (Max-Age=, SameSite=) are
                    // attributes and are skipped.
                    if (!string.IsNullOrEmpty(attr))
                    {
                        continue;
                    }
                    string[] kv = str.Split("=".ToCharArray());
                    if (kv.Length == 1)
                    {
                        continue;
                    }
                    else if (kv.Length == 2)
                    {
                        attr = kv[0].Trim();
                        value = kv[1].Trim();
                    }
                    else if (kv.Length > 2)
                    {
                        attr = kv[0].Trim();
                        int index = str.IndexOf('=');
                        value = str.Substring(index + 1, str.Length - index - 1);
                    }
                    else
                    {
                        continue;
                    }
                }

                // A comma-joined header can leave the previous cookie's "httponly," flag in front
                // of the name. The prefix is cut in any letter case so that the key is the cookie name.
                if (attr.ToLower().StartsWith("httponly,"))
                {
                    attr = attr.Substring("httponly,".Length);
                }

                // 向Cookie容器添加或修改Cookie数据
                object obj = cookies[domain];
                // A line with no pair still stores name "" with value "" under its domain.
                Cookie ck = null;
                if (obj == null)
                {
                    ck = new Cookie();
                    ck.domain = domain;
                    ck.SetValue(attr, value);
                    cookies.Add(domain, ck);
                }
                else
                {
                    ck = obj as Cookie;
                    // Merges into the existing Cookie, and names already stored for that domain
                    // are kept.
                    if (ck.GetValue(attr) != value)
                    {
                        ck.SetValue(attr, value);
                    }
                }
            }
        }

        /// <summary>
        /// 清空所有Cookie
        /// </summary>
        public void Clear()
        {
            cookies.Clear();
        }

        /// <summary>
        /// 将Cookie转换为Cookie对象,并加入到容器
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="cookie_string"></param>
        public bool AppendCookie(string domain, string cookie_string)
        {
            // Replaces the domain's whole Cookie, dropping names set earlier. This differs from
            // Parse4Response, which merges.
            Cookie cookie = Cookie.CreateInstance(domain, cookie_string);
            if (cookie == null)
            {
                return false;
            }
            if (cookies.Contains(domain))
            {
                cookies[domain] = cookie;
            }
            else
            {
                cookies.Add(domain, cookie);
            }
            return true;
        }

        /// <summary>
        /// 获取Cookie对象,以进行属性赋值、设置
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public Cookie GetCookie(string domain)
        {
            // Null for an unknown domain. The returned object is the stored one, so changes to it
            // affect later lookups.
            if (cookies.Contains(domain))
            {
                return cookies[domain] as Cookie;
            }
            return null;
        }

        /// <summary>
        /// 获取域名所属Cookie
        /// </summary>
        /// <returns></returns>
        public string GetCookieString(string domain)
        {
            // Every miss gives "", whether the container is empty, the domain is unknown or the
            // entry is not a Cookie.
            if (cookies == null)
            {
                return "";
            }
            if (cookies.Count == 0)
            {
                return "";
            }
            object obj = cookies[domain];
            if (obj == null)
            {
                return "";
            }
            Cookie cookie = obj as Cookie;
            if (cookie == null)
            {
                return "";
            }
            return cookie.CookieString;
        }

        /// <summary>
        /// 获取某个域名下的Cookie属性的值
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetCookieValue(string domain,string name)
        {
            if (cookies == null)
            {
                return "";
            }
            if (cookies.Count == 0)
            {
                return "";
            }
            object obj = cookies[domain];
            if (obj == null)
            {
                return "";
            }
            Cookie cookie = obj as Cookie;
            if (cookie == null)
            {
                return "";
            }
            return cookie.GetValue(name);
        }

        /// <summary>
        /// 设置某个域名下的Cookie属性的值
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetCookieValue(string domain, string name, string value)
        {
            // Does nothing when the domain has no Cookie yet. Create one first with AppendCookie
            // or Parse4Response.
            if (cookies == null)
            {
                return;
            }
            if (cookies.Count == 0)
            {
                return;
            }
            object obj = cookies[domain];
            if (obj == null)
            {
                return;
            }
            Cookie cookie = obj as Cookie;
            if (cookie == null)
            {
                return;
            }
            cookie.SetValue(name, value);
        }
    }
}
