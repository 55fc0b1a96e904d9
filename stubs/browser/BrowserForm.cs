// Stand-in for the downloader's built-in browser window (an embedded web browser that opens a page,
// runs it and hands every response it captures to Site.browser_callback). This machine cannot
// render pages, so this plain stand-in loads the page through the site's own request object, keeps
// the cookies the page sets in the shared cookie manager, and hands that response to
// browser_callback. It captures no further responses (no scripts run).
using System.Text;
using Obremex.CommonLib.Net;

namespace Obremex.Download.Core
{
    public class BrowserForm
    {
        private readonly Site _site;

        public BrowserForm(Site site)
        {
            _site = site;
        }

        /// <summary>
        /// True when the page was loaded (its response went to browser_callback), false when it
        /// could not be loaded or the run was stopped.
        /// </summary>
        public bool Request(string url)
        {
            if (!_site.GatherManager.EnableRun) return false;
            string charset = _site.CurrentTemplate == null || string.IsNullOrEmpty(_site.CurrentTemplate.CharSet) ? "utf-8" : _site.CurrentTemplate.CharSet;
            string cookie_response;
            _site.webRequest.IsAllowAutoRedirect = true;
            string content = _site.webRequest.getStringData(url, _site.cc, charset, 2, out cookie_response);
            if (!string.IsNullOrEmpty(cookie_response))
            {
                _site.GatherManager.cookieManager.Parse4Response(cookie_response, Uri.getDomain(url));
            }
            if (string.IsNullOrEmpty(content)) return false;
            byte[] data = Encoding.GetEncoding(charset).GetBytes(content);
            _site.browser_callback(url, data);
            return true;
        }
    }
}
