// Stand-in for the downloader's login window (an embedded browser at the login page, where the user
// logs in to the website and presses "确认已获得权限"; the site then goes on with the cookies the
// browser got for its cookie domains). This machine cannot show the website, so this plain stand-in
// confirms at once: the site keeps the cookies the shared cookie manager already holds.
using System.Collections.Generic;

namespace Obremex.Download.Core
{
    public class LoginForm
    {
        private readonly Site _site;

        public LoginForm(Site site, List<string> cookieDomains, string url, string cookieFlag)
        {
            _site = site;
            CookieDomains = cookieDomains ?? new List<string>();
            Url = url;
            CookieFlag = cookieFlag;
        }

        public List<string> CookieDomains { get; private set; }
        public string Url { get; private set; }
        public string CookieFlag { get; private set; }
        public string Tip { get; set; }
        public string JSKey { get; set; }
        public string LoginSuccessFlag { get; set; }

        /// <summary>
        /// True = the user confirmed; false = the run was stopped (the window closed).
        /// </summary>
        public bool ShowLogin()
        {
            return _site.GatherManager.EnableRun;
        }
    }
}
