using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.Util;
using Obremex.Gather;
using Uri = Obremex.CommonLib.Net.Uri;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 下载站点：按模板分析用户的输入，找出图集（detach_tasks）和每个图集的文件（detach_items）。
    /// 顺序：check_input → init → [Login] → detach_tasks → (用户选择 PreviewSets) → detach_items →
    /// Item.Download → [detach_data_packages]。
    /// </summary>
    public class Site
    {
        public Site()
        {
            webRequest = new PIWebRequest();
            cookie_domains = new List<string>();
            PreviewSets = new List<Set>();
            SelectedSets = new List<Set>();
            Attributes = new Hashtable();
            StartUrl = "";
            UserArgs = "";
            Name = "";
            Type = "";
            Host = "";
            Domain = "";
            CookieFlag = "";
            MainPageUrl = "";
            LastMessage = "";
            Tip = "";
            Folder = "";
            // A site made alone has its own container, so its data packages have somewhere to go.
            new SiteContainer().AddSite(this);
        }

        #region 属性
        public Template CurrentTemplate { get; set; }

        /// <summary>
        /// 本站点的请求对象，它的文件也经 Parent.Parent.webRequest 下载
        /// </summary>
        public PIWebRequest webRequest { get; protected set; }

        /// <summary>
        /// 本站点请求所带的 Cookie
        /// </summary>
        public Cookie cc { get; set; }

        /// <summary>
        /// 一次登录要取得 Cookie 的域名
        /// </summary>
        public List<string> cookie_domains { get; set; }

        public string StartUrl { get; set; }
        public string UserArgs { get; set; }
        /// <summary>
        /// 站点（店铺、用户……）名称，有则作为下载目录下的一级目录
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 输入的种类：item、shop、category……
        /// </summary>
        public string Type { get; set; }
        public string Host { get; set; }
        public string Domain { get; set; }
        public string CookieFlag { get; set; }
        public string MainPageUrl { get; set; }
        /// <summary>
        /// 最近的进度信息
        /// </summary>
        public string LastMessage { get; set; }
        /// <summary>
        /// 最近的提示（SetTip）
        /// </summary>
        public string Tip { get; set; }
        /// <summary>
        /// 输入是多个图集（整店、分类……），要让用户选择
        /// </summary>
        public bool StartIsSet { get; set; }
        public int AlbumCount { get; set; }
        /// <summary>
        /// 下载目录，为空时用程序目录下的 Download
        /// </summary>
        public string Folder { get; set; }

        public List<Set> PreviewSets { get; set; }
        public List<Set> SelectedSets { get; set; }
        public Hashtable Attributes { get; set; }

        /// <summary>
        /// 运行控制（全进程共用的 GatherManager.Instance）
        /// </summary>
        public Obremex.Download.Engine.GatherManager GatherManager
        {
            get { return Obremex.Download.Engine.GatherManager.Instance; }
        }

        /// <summary>
        /// 所属的容器（导出的数据表）
        /// </summary>
        public SiteContainer Parent { get; set; }
        #endregion

        #region 下载目录与名称
        /// <summary>
        /// 没有指定下载目录时的目录：程序目录\Download
        /// </summary>
        public static string DefaultSaveFolder()
        {
            return Global.getAppPath() + "\\Download";
        }

        public string GetSaveFolder()
        {
            string folder = string.IsNullOrEmpty(Folder) ? DefaultSaveFolder() : Folder;
            // "D:\x\" and "D:\x" give the same folder, so the paths built from it have single
            // separators.
            return folder.TrimEnd('\\', '/');
        }

        /// <summary>
        /// 可作文件夹名、文件名的名称：去掉不允许的字符，最长 64 个字符
        /// </summary>
        public static string CheckName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            name = Obremex.CommonLib.IO.Path.replaceKeyword(name, 64);
            // Trimming comes after the 64-character cut, so a name can end up shorter. Trailing
            // dots are removed because Windows does not keep them on file or folder names.
            return name.Trim().TrimEnd('.');
        }

        /// <summary>
        /// 多语言文字
        /// </summary>
        protected string _(string key, string defaultText)
        {
            return Obremex.Framework.Cloud.MultiLanguage.GetString(key, defaultText);
        }
        #endregion

        #region 流程（子类重写）
        /// <summary>
        /// 检查输入："ok" 为接受，其他为要显示的提示
        /// </summary>
        public virtual string check_input(string url)
        {
            // The returned text is the hint itself, so "empty" is shown as is.
            if (string.IsNullOrEmpty(url)) return "empty";
            return "ok";
        }

        /// <summary>
        /// 准备：记下输入的地址和主机
        /// </summary>
        public virtual bool init(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            StartUrl = url;
            Host = Uri.getHost(url);
            // A Domain a subclass set before init is kept.
            if (string.IsNullOrEmpty(Domain)) Domain = Host;
            return true;
        }

        /// <summary>
        /// 登录：打开登录窗口，登录后本站点带上所得的 Cookie
        /// </summary>
        public virtual bool Login(string loginUrl = "")
        {
            string flag = CurrentTemplate == null ? CookieFlag : CurrentTemplate.LoginFlag;
            // The https choice comes from StartUrl, so Login before init uses http.
            return DoLogin(Domain, flag, "", StartUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase), "", loginUrl);
        }

        /// <summary>
        /// 找出图集：输入的地址就是要下载的一个图集
        /// </summary>
        public virtual bool detach_tasks()
        {
            if (string.IsNullOrEmpty(StartUrl)) return false;
            Set set = new Set();
            set.Url = StartUrl;
            set.Index = 1;
            set.Parent = this;
            // The set goes straight into SelectedSets, so the user has no choice step.
            SelectedSets.Add(set);
            return true;
        }

        /// <summary>
        /// 找出图集中的文件
        /// </summary>
        public virtual void detach_items(Set set)
        {
            set.Parent = this;
        }

        /// <summary>
        /// 浏览器每取得一个应答时调用，返回 true 表示需要的数据已齐
        /// </summary>
        public virtual bool browser_callback(string url, byte[] data)
        {
            return true;
        }

        /// <summary>
        /// 检查图集是否可以下载
        /// </summary>
        public virtual bool AuthAlbum(Set previewAlbum, out string msg)
        {
            msg = "";
            // A null album is allowed.
            return previewAlbum == null || previewAlbum.HasRight;
        }

        /// <summary>
        /// 不经界面查询图集
        /// </summary>
        public virtual void QueryAlbumsBySilent()
        {
        }

        /// <summary>
        /// 导出数据表的表头
        /// </summary>
        public virtual void detach_data_packages_column_head()
        {
        }

        /// <summary>
        /// 导出图集的一行数据（图集下载之后）
        /// </summary>
        public virtual void detach_data_packages(Set set)
        {
        }

        /// <summary>
        /// 把文件放进图集的分组（子文件夹 groupName）
        /// </summary>
        protected virtual void add_to_set(Set set, Item item, string groupName)
        {
            item.GroupName = groupName;
            set.AddPhoto(item);
        }
        #endregion

        #region 登录与 Cookie
        /// <summary>
        /// 登录：在 cookieDomain 上等 cookieFlag 这个 Cookie。已有该 Cookie 时不打开登录窗口；
        /// 用户取消时为 false。之后 cc 为这些域名的 Cookie。
        /// </summary>
        public bool DoLogin(string cookieDomain, string cookieFlag, string tip, bool isHttps = false, string jskey = "", string url = "", string loginSuccessFlag = "")
        {
            List<string> domains = new List<string>();
            // cookieDomain comes first, because getCookie names the cookie after the first domain.
            // The others follow without duplicates.
            if (!string.IsNullOrEmpty(cookieDomain)) domains.Add(cookieDomain);
            foreach (string d in cookie_domains)
            {
                if (!domains.Contains(d)) domains.Add(d);
            }
            // With an empty flag or domain the check always fails, so the login form always opens.
            bool logined = !string.IsNullOrEmpty(cookieFlag) && !string.IsNullOrEmpty(cookieDomain)
                && !string.IsNullOrEmpty(GatherManager.cookieManager.GetCookieValue(cookieDomain, cookieFlag));
            if (!logined)
            {
                if (string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(cookieDomain))
                {
                    url = string.Format("{0}://{1}/", isHttps ? "https" : "http", cookieDomain.TrimStart('.'));
                }
                if (!CallLoginForm(domains, tip, url, cookieFlag, isHttps, jskey, loginSuccessFlag))
                {
                    return false;
                }
            }
            // The cookie is read again even when no form was shown, so cc follows the cookie
            // manager.
            cc = getCookie(domains);
            return true;
        }

        /// <summary>
        /// 打开登录窗口（stubs/browser 的 LoginForm），用户确认后为 true，本站点带上这些域名的 Cookie
        /// </summary>
        public bool CallLoginForm(List<string> cookieDomains, string tip, string url, string cookieFlag, bool isHttps, string jskey, string loginSuccessFlag)
        {
            SetTip(tip);
            LoginForm form = new LoginForm(this, cookieDomains, url, cookieFlag);
            form.Tip = tip;
            form.JSKey = jskey;
            form.LoginSuccessFlag = loginSuccessFlag;
            if (!form.ShowLogin())
            {
                return false;
            }
            cc = getCookie(cookieDomains);
            return true;
        }

        /// <summary>
        /// The cookies the cookie manager holds for the domains, in one Cookie (null when none).
        /// </summary>
        protected Cookie getCookie(List<string> domains)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string d in domains)
            {
                string s = GatherManager.cookieManager.GetCookieString(d);
                if (string.IsNullOrEmpty(s)) continue;
                // Each part gets one "; ". For example, "a=1;" and "b=2" become "a=1; b=2; ".
                sb.Append(s.TrimEnd(';', ' ')).Append("; ");
            }
            return Cookie.CreateInstance(domains.Count > 0 ? domains[0] : "", sb.ToString());
        }

        /// <summary>
        /// 域名的 Cookie 字符串；isSetCurrent 时本站点改带这个 Cookie
        /// </summary>
        public string getCookieString(string domain, bool isSetCurrent)
        {
            string s = GatherManager.cookieManager.GetCookieString(domain);
            if (isSetCurrent)
            {
                // cc is replaced even when the string is empty.
                cc = Cookie.CreateInstance(domain, s);
            }
            return s;
        }

        /// <summary>
        /// 打开主页（MainPageUrl，为空时 StartUrl），打不开时 msg 为原因
        /// </summary>
        public bool OpenMainPage(out string msg)
        {
            msg = "";
            string url = string.IsNullOrEmpty(MainPageUrl) ? StartUrl : MainPageUrl;
            if (string.IsNullOrEmpty(url))
            {
                msg = "没有主页地址";
                return false;
            }
            // Without a template the page is read as utf-8. Any non-empty content counts as
            // opened.
            string charset = CurrentTemplate == null ? "utf-8" : CurrentTemplate.CharSet;
            string content = webRequest.getStringData(url, cc, charset);
            if (string.IsNullOrEmpty(content))
            {
                msg = "无法打开主页：" + url;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 用内置浏览器（stubs/browser 的 BrowserForm）打开网址，每个应答交给 browser_callback
        /// </summary>
        public bool request_data_by_browser(string url)
        {
            BrowserForm form = new BrowserForm(this);
            return form.Request(url);
        }
        #endregion

        #region 提示与间隔
        /// <summary>
        /// 长时间运行的提示
        /// </summary>
        public void SetTip(string text)
        {
            Tip = text;
            if (!string.IsNullOrEmpty(text))
            {
                LastMessage = text;
                Global.Tip = text;
            }
        }

        /// <summary>
        /// 访问间隔：value 毫秒；value &lt; 0 时取配置 "Delay.{type}"（默认 0）
        /// </summary>
        public void Delay(DelayType type = DelayType.Normal, int value = -1)
        {
            // Example: value -1 with "Delay.Normal" = 250 sleeps 100, 100 and 50 ms. A stop ends
            // the wait within 100 ms.
            int ms = value >= 0 ? value : Global.config.getIntValue("Delay." + type.ToString(), 0);
            // Sleeps in short steps so a stop is seen at once.
            while (ms > 0 && GatherManager.EnableRun)
            {
                int step = Math.Min(ms, 100);
                Thread.Sleep(step);
                ms -= step;
            }
        }
        #endregion

        #region 属性值
        public string GetAttributeStringValue(string key)
        {
            // A missing key and a null value both give "".
            if (!Attributes.Contains(key) || Attributes[key] == null) return "";
            return Attributes[key].ToString();
        }

        public void SetAttributeStringValue(string key, string value)
        {
            Attributes[key] = value;
        }

        public int? GetAttributeIntValue(string key)
        {
            if (!Attributes.Contains(key) || Attributes[key] == null) return null;
            int v;
            // A value that is not an integer gives null rather than an exception.
            if (int.TryParse(Attributes[key].ToString(), out v)) return v;
            return null;
        }

        public void SetAttributeIntValue(string key, int value)
        {
            Attributes[key] = value;
        }

        /// <summary>
        /// 服务器下发的模式（编号为 key）
        /// </summary>
        public string GetCacheValue(string key)
        {
            if (CurrentTemplate == null) return "";
            return CurrentTemplate.getPatternString(key);
        }
        #endregion

        #region 脚本结果
        /// <summary>
        /// 模板脚本返回的图集（SetEntity）转为 Set
        /// </summary>
        public List<Set> py_detach_sets(string scope, string func, string p1, object p2)
        {
            List<Set> list = new List<Set>();
            // CurrentTemplate must be set; it is used here without a check.
            List<SetEntity> entities = CurrentTemplate.pyGet<List<SetEntity>>(scope, func, p1, p2);
            if (entities == null) return list;
            foreach (SetEntity e in entities)
            {
                Set set = new Set();
                set.Id = e.Id;
                set.Name = e.Name;
                set.Url = e.Url;
                set.PreviewUrl = e.PrivewUrl;
                set.Category = e.Category;
                set.PhotoCount = e.Count;
                // Numbers continue after sets already listed. With 3 preview sets, 0 selected and
                // 2 made so far, the next set is 6.
                set.Index = PreviewSets.Count + SelectedSets.Count + list.Count + 1;
                set.HasRight = true;
                set.AuthMode = AuthMode.Permission;
                // This also binds the set to this site, cleans its name, and counts its local
                // files.
                set.GenerateLocalAlbumFolderPhotoCount(this);
                list.Add(set);
            }
            return list;
        }

        /// <summary>
        /// 模板脚本返回的文件（FileEntity）加入图集；有分组（AutoJoinGroup）的经 add_to_set
        /// </summary>
        public void py_detach_files(Set set, string scope, string func, string p1, object p2 = null)
        {
            List<FileEntity> files = CurrentTemplate.pyGet<List<FileEntity>>(scope, func, p1, p2);
            if (files == null) return;
            foreach (FileEntity fe in files)
            {
                // Files added before a stop stay in the set.
                if (!GatherManager.EnableRun) return;
                // Without a Global.Token a set takes at most 10 files.
                if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token)) return;
                // Files are numbered from 1 in the order they are added. The number is also the
                // name when the script gives none.
                int index = set.Photos.Count + 1;
                DateTime dt;
                DateTime? time = null;
                // A time that cannot be parsed leaves Time null.
                if (DateTime.TryParse(fe.Time, out dt)) time = dt;
                Item item = Item.createPhoto(set, fe.Id, index, fe.Url, string.IsNullOrEmpty(fe.Name) ? index.ToString() : fe.Name, fe.ExtName, fe.UrlBak, time, fe.Description);
                if (!string.IsNullOrEmpty(fe.Refer)) item.Refer = fe.Refer;
                FW2SecurityProtocol sp;
                // The protocol name is matched ignoring case; an unknown name leaves SP at None.
                if (!string.IsNullOrEmpty(fe.SecurityProtocol) && Enum.TryParse(fe.SecurityProtocol, true, out sp)) item.SP = sp;
                item.AutoJoinGroup = fe.AutoJoinGroup ?? "";
                if (!string.IsNullOrEmpty(item.AutoJoinGroup))
                {
                    // This goes through add_to_set so a subclass can change how grouped files are
                    // placed.
                    add_to_set(set, item, item.AutoJoinGroup);
                }
                else
                {
                    set.AddPhoto(item);
                }
            }
        }
        #endregion

        #region 规则（AISite）
        /// <summary>
        /// 取规则：模板的规则（没有时按 ruleName 或模板编号新建），装入服务器下发的分组、取值模式。
        /// 有可用的模式时为 "ok"。
        /// </summary>
        public string RequestRule(string url, string ruleName = "")
        {
            if (string.IsNullOrEmpty(url)) return "empty";
            // StartUrl is set even when the call then fails.
            StartUrl = url;
            if (CurrentTemplate == null) return "error";
            Obremex.Gather.Model.Rule rule = CurrentTemplate.Rule;
            // The rule is made only once and kept on the template for later calls.
            if (rule == null)
            {
                rule = new Obremex.Gather.Model.Rule();
                rule.Number = string.IsNullOrEmpty(ruleName) ? CurrentTemplate.Number : ruleName;
                rule.Caption = CurrentTemplate.Name;
                CurrentTemplate.Rule = rule;
            }
            CurrentTemplate.LoadPatterns(string.IsNullOrEmpty(ruleName) ? "" : ruleName, "");
            // Both lists are cleared first so repeated calls do not pile up the same patterns.
            rule.cacheListRegexPatternDataGroup.Clear();
            rule.cacheListRegexPatternDetachValue.Clear();
            foreach (Obremex.Gather.Model.RegexPattern p in CurrentTemplate.Patterns)
            {
                // Patterns of any other BizType are ignored.
                if (p.BizType == "DataGroup") rule.cacheListRegexPatternDataGroup.Add(p);
                else if (p.BizType == "DetachValue") rule.cacheListRegexPatternDetachValue.Add(p);
            }
            // Only group patterns decide the result; with no value patterns it is still "ok".
            if (rule.cacheListRegexPatternDataGroup.Count == 0)
            {
                return "没有可用的规则：" + url;
            }
            return "ok";
        }

        /// <summary>
        /// 按规则找出图集：输入的地址为一个图集
        /// </summary>
        public bool DetachTask()
        {
            return detach_tasks_by_url();
        }

        private bool detach_tasks_by_url()
        {
            if (string.IsNullOrEmpty(StartUrl)) return false;
            Set set = new Set();
            set.Url = StartUrl;
            set.Index = 1;
            set.Parent = this;
            SelectedSets.Add(set);
            return true;
        }

        /// <summary>
        /// 按规则取图集的文件：分组模式取出文件块，取值模式从每块取出 Id、Url、Name、ExtName
        /// </summary>
        public void DetachItems(Set set)
        {
            if (!GatherManager.EnableRun) return;
            GatherManager.RunPause();
            set.Parent = this;
            Obremex.Gather.Model.Rule rule = CurrentTemplate.Rule;
            // A missing rule returns before the name and status change, so Status stays as it was.
            if (rule == null) return;
            // A cached page is used instead of a request.
            string content = string.IsNullOrEmpty(set.Cache) ? webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet) : set.Cache;
            if (string.IsNullOrEmpty(content)) return;

            string name = RegexHelper.MatchOnceMultiLine(content, CurrentTemplate.getPatternString(PatternKey.SetName.ToString()));
            if (string.IsNullOrEmpty(name)) name = RegexHelper.MatchOnceSingleLine(content, "(?<=<title>).*?(?=</title>)");
            // The title falls back to the template name. Tags are stripped, so "<b>Spring</b> set"
            // becomes "Spring set".
            set.GenerateName(string.IsNullOrEmpty(name) ? CurrentTemplate.Name : RegexHelper.Replace(name, "<[^>]*>", "").Trim());
            set.Status = SetStatus.Analysing;

            // Patterns above VIP level 0 are for licensed templates only.
            int vipLevel = CurrentTemplate.HasLicense() ? int.MaxValue : 0;
            Hashtable groups = rule.detach_data_groups(vipLevel, set.Url, content, "", "");
            foreach (DictionaryEntry de in groups)
            {
                List<string> blocks = de.Value as List<string>;
                if (blocks == null) continue;
                foreach (string block in blocks)
                {
                    if (set.Photos.Count > 10 && string.IsNullOrEmpty(Global.Token)) break;
                    Entity entity = rule.detach_value(block);
                    if (entity == null) continue;
                    FileEntity file = new FileEntity();
                    file.Values = entity.Values;
                    // A block with no Url adds no file and uses up no index.
                    if (string.IsNullOrEmpty(file.Url)) continue;
                    int index = set.Photos.Count + 1;
                    set.AddPhoto(Item.createPhoto(set, file.Id, index, file.Url, string.IsNullOrEmpty(file.Name) ? index.ToString() : file.Name, file.ExtName));
                }
            }
            // Only a full run reaches this status; the early returns leave it at Analysing or
            // earlier.
            set.Status = SetStatus.DetachFilesSuccess;
        }
        #endregion
    }
}
