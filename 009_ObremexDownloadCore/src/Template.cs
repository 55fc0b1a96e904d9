using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.Util;
using Obremex.Framework.Cloud;
using Obremex.Gather.Model;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 下载模板：一个网站（或一类地址）的说明、设置、脚本和服务器下发的匹配模式；
    /// CreateSiteInstance 生成按它工作的站点。
    /// Scripts and patterns come from the company web service: the Python module
    /// "{ScriptNumber or Number}.{scope}" (ModuleScript/GetScriptCode) and the pattern list of the
    /// template (PPDownloader/GetPatterns, a JSON list of RegexPattern).
    /// </summary>
    public class Template
    {
        public Template()
        {
            // Every string starts as "" rather than null, so getModuleKey and the pattern lookups
            // can concatenate and compare without null checks. CharSet defaults to utf-8.
            Name = "";
            Number = "";
            Type = TemplateType.Site;
            Domain = "";
            CharSet = "utf-8";
            Remark = "";
            UserInputText = "";
            UserInputTip = "";
            HelpUrl = "";
            SettingShowName = "";
            ButtonShowName = "";
            EnabelMultiTask = false;
            TemplateClassName = "";
            SiteClassName = "";
            ScriptNumber = "";
            LoginFlag = "";
            LoginSuccessFlag = "";
            SettingPattern = "";
            MinAppVersion = "";
            Usage = "";
        }

        #region 属性
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 编号：找模板、配置项前缀（Number + "." + key）
        /// </summary>
        public string Number { get; set; }
        public TemplateType Type { get; set; }
        public string Domain { get; set; }
        /// <summary>
        /// 网页默认编码
        /// </summary>
        public string CharSet { get; set; }
        public string Remark { get; set; }
        public string UserInputText { get; set; }
        public string UserInputTip { get; set; }
        public string HelpUrl { get; set; }
        /// <summary>
        /// 设置按钮的文字，为空则没有设置
        /// </summary>
        public string SettingShowName { get; set; }
        public string ButtonShowName { get; set; }
        /// <summary>
        /// 允许同时运行多个下载
        /// </summary>
        public bool EnabelMultiTask { get; set; }
        public string TemplateClassName { get; set; }
        /// <summary>
        /// 站点类的名称：CreateSiteInstance 按此名称生成站点
        /// </summary>
        public string SiteClassName { get; set; }
        /// <summary>
        /// 所用脚本的模板编号，为空时用 Number
        /// </summary>
        public string ScriptNumber { get; set; }
        /// <summary>
        /// 已登录标志的 Cookie 名
        /// </summary>
        public string LoginFlag { get; set; }
        public string LoginSuccessFlag { get; set; }
        /// <summary>
        /// 下载文件经站点的 webRequest（否则经 piwrDownload）
        /// </summary>
        public bool DownloadIsUseRequest { get; set; }
        /// <summary>
        /// 设置界面的 XML 描述（XMLUIForm 的格式）
        /// </summary>
        public string SettingPattern { get; set; }
        /// <summary>
        /// SettingPattern 中设置项的个数（CountParams 统计）
        /// </summary>
        public int ParamsCount { get; set; }
        public string MinAppVersion { get; set; }
        public string Usage { get; set; }
        /// <summary>
        /// 服务器下发的规则
        /// </summary>
        public Obremex.Gather.Model.Rule Rule { get; set; }

        /// <summary>
        /// 模板自己的下载请求对象
        /// </summary>
        public PIWebRequest piwrDownload = new PIWebRequest();
        #endregion

        #region 站点与设置
        /// <summary>
        /// 生成一个新的站点：SiteClassName 所指的 Site 子类（在已加载的程序集中查找），否则基础 Site
        /// </summary>
        public virtual Site CreateSiteInstance()
        {
            Site site = null;
            // findType gives null for an empty SiteClassName or an unknown name, and the base Site
            // is used below in that case.
            System.Type siteType = findType(SiteClassName, typeof(Site));
            if (siteType != null)
            {
                // The named Site class needs a public parameterless constructor, because
                // Activator.CreateInstance throws without one and findType does not filter on it.
                site = Activator.CreateInstance(siteType) as Site;
            }
            if (site == null) site = new Site();
            // Set on both paths, so every site returned knows its template.
            site.CurrentTemplate = this;
            return site;
        }

        /// <summary>
        /// 设置：有 SettingPattern 时打开按它生成的设置窗口
        /// </summary>
        public virtual DialogResult CallSetting()
        {
            // Returns None rather than Cancel, so a caller can tell "no settings" apart from
            // "dialog dismissed".
            if (string.IsNullOrEmpty(SettingPattern)) return DialogResult.None;
            Obremex.Framework.UI.WinForm.XMLUIForm form = new Obremex.Framework.UI.WinForm.XMLUIForm();
            form.ConfigNumber = Number;
            form.Caption = Name;
            form.XmlPattern = SettingPattern;
            return form.ShowDialog();
        }

        /// <summary>
        /// 统计 SettingPattern 中的设置项；有设置项的模板显示“设置”按钮
        /// </summary>
        public void CountParams()
        {
            // Reset first, so a cleared SettingPattern gives 0 and hides the button.
            ParamsCount = 0;
            if (!string.IsNullOrEmpty(SettingPattern))
            {
                // Counts each <item>…</item> block, non-greedy, across lines and in any case. A
                // pattern with three item blocks gives ParamsCount 3.
                System.Text.RegularExpressions.MatchCollection mc = RegexHelper.Match(SettingPattern, @"<item>.*?</item>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (mc != null) ParamsCount = mc.Count;
            }
            // Overwrites whatever SettingShowName was set before.
            SettingShowName = ParamsCount > 0 ? "设置" : "";
        }

        /// <summary>
        /// The first loaded class with that name (full or short) that derives from baseType.
        /// </summary>
        protected static System.Type findType(string className, System.Type baseType)
        {
            if (string.IsNullOrEmpty(className)) return null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                System.Type[] types;
                // When some types fail to load, the ones that did load are still searched. Failed
                // entries are null, hence the null check below.
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (System.Type t in types)
                {
                    // Abstract types and types not derived from baseType are skipped, so a
                    // same-named unrelated class is never returned.
                    if (t == null || t.IsAbstract || !baseType.IsAssignableFrom(t)) continue;
                    // Either the full or the short name matches. If two namespaces share a short
                    // name, the first in assembly order wins.
                    if (t.FullName == className || t.Name == className) return t;
                }
            }
            return null;
        }
        #endregion

        #region 授权
        /// <summary>
        /// null means not checked yet. The result is then kept, so a newly entered license code
        /// counts only after CheckLicense runs again.
        /// </summary>
        private bool? _hasLicense = null;

        /// <summary>
        /// 检查授权：本机的授权码中含有本模板（或 All）且未过期
        /// </summary>
        public void CheckLicense()
        {
            string licenseCode = Global.license.getValue("LicenseCode");
            // An empty license code fails at once, without the RSA check.
            _hasLicense = !string.IsNullOrEmpty(licenseCode) && RSA.IsRegisterV2(Global.ProductCode, Global.MachineCode, Number, licenseCode);
        }

        /// <summary>
        /// 是否已授权；未检查过时先检查
        /// </summary>
        public bool HasLicense()
        {
            if (_hasLicense == null) CheckLicense();
            return _hasLicense.Value;
        }

        /// <summary>
        /// 本机可用的本地模板：已加载的程序集中的模板类（有无参构造函数，本程序集的基础类型除外）。
        /// isCheckLicense 时只取已授权的，OnlyEnableMultiTask 时只取允许多任务的。
        /// </summary>
        public static List<Template> GetUsableTemplate(bool isCheckLicense, bool OnlyEnableMultiTask)
        {
            List<Template> list = new List<Template>();
            Assembly core = typeof(Template).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Skips this assembly, so the types defined here are never listed. Dynamic
                // assemblies are skipped too.
                if (assembly == core || assembly.IsDynamic) continue;
                System.Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (System.Type t in types)
                {
                    if (t == null || t.IsAbstract || !t.IsPublic || !typeof(Template).IsAssignableFrom(t)) continue;
                    // Types that need constructor arguments cannot be created here and are
                    // skipped.
                    if (t.GetConstructor(System.Type.EmptyTypes) == null) continue;
                    Template template;
                    try
                    {
                        // A constructor that throws is logged and only that type is skipped; the
                        // scan goes on.
                        template = Activator.CreateInstance(t) as Template;
                    }
                    catch (Exception ex)
                    {
                        Log.OutputException(ex);
                        continue;
                    }
                    // Number keys the scripts, the patterns and the license check, so a template
                    // without one is dropped.
                    if (template == null || string.IsNullOrEmpty(template.Number)) continue;
                    if (OnlyEnableMultiTask && !template.EnabelMultiTask) continue;
                    // The license check comes last, so it runs (and is cached) only for templates
                    // that passed the other filters.
                    if (isCheckLicense && !template.HasLicense()) continue;
                    list.Add(template);
                }
            }
            return list;
        }
        #endregion

        #region 脚本
        /// <summary>
        /// 已加载的脚本，键为 scope
        /// </summary>
        private Hashtable htScript = new Hashtable();

        /// <summary>
        /// 脚本模块的编码
        /// </summary>
        protected string getModuleKey(string scope)
        {
            // With Number "A01", ScriptNumber "" and scope "main" the key is "A01.main". With
            // ScriptNumber "B02" it is "B02.main", which uses the other template's script.
            string number = string.IsNullOrEmpty(ScriptNumber) ? Number : ScriptNumber;
            return number + "." + scope;
        }

        /// <summary>
        /// The script of one scope, loaded once from the web service (ModuleScript/GetScriptCode);
        /// null when the service has none or the program is older than its MinAppVersion.
        /// </summary>
        protected virtual Obremex.Gather.Model.Script getScript(string scope)
        {
            // The lock covers only the cache read and write, not the web call. Two threads missing
            // the same scope may both fetch it, and the later write wins.
            lock (htScript)
            {
                if (htScript.Contains(scope)) return htScript[scope] as Obremex.Gather.Model.Script;
            }
            string moduleKey = getModuleKey(scope);
            string text = CloudManager.Instance.WSPostData("ModuleScript", "GetScriptCode", "moduleKey=" + moduleKey, "");
            // Empty responses, low versions and parse errors are not cached, so the next call asks
            // the service again.
            if (string.IsNullOrEmpty(text)) return null;
            if (!Global.IsDebugMode)
            {
                // Outside debug mode, each #debug_begin…#debug_end block is removed (non-greedy,
                // across lines, any case) before parsing.
                text = RegexHelper.Replace(text, @"#debug_begin.*?#debug_end", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            try
            {
                JObject module = JObject.Parse(text);
                string minVersion = (string)module["MinAppVersion"];
                if (!Global.verify_version(minVersion))
                {
                    Global.logs.AddDebug(string.Format("{0}:LowVersion", moduleKey), true);
                    return null;
                }
                string source = (string)module["SourceCode"];
                if (string.IsNullOrEmpty(source)) return null;
                Obremex.Gather.Model.Script script = new Obremex.Gather.Model.Script();
                script.SourceCode = source;
                lock (htScript)
                {
                    // Only a script with source code is cached.
                    htScript[scope] = script;
                }
                return script;
            }
            catch (Exception ex)
            {
                Global.logs.AddDebug(string.Format("{0}:{1}", moduleKey, ex.Message), true);
                return null;
            }
        }

        /// <summary>
        /// 执行模板脚本 scope 中的函数 func(p1[, p2])。
        /// T: string, bool, object, List&lt;string&gt;, Hashtable, List&lt;FileEntity&gt;, List&lt;SetEntity&gt;;
        /// default(T) when the script or function is missing or fails.
        /// </summary>
        public T pyGet<T>(string scope, string func, string p1, object p2 = null)
        {
            Obremex.Gather.Model.Script script = getScript(scope);
            // default(T) is null for reference types and false for bool.
            if (script == null) return default(T);
            return script.pyGet<T>(func, p1, p2);
        }

        /// <summary>
        /// 脚本 scope 中是否有函数 func
        /// </summary>
        public bool pyMethodExist(string scope, string func)
        {
            Obremex.Gather.Model.Script script = getScript(scope);
            if (script == null) return false;
            return script.methodExist(func);
        }
        #endregion

        #region 匹配模式
        /// <summary>
        /// 服务器下发的匹配模式，null = 尚未加载
        /// </summary>
        private List<RegexPattern> _patterns = null;

        /// <summary>
        /// 加载模板的匹配模式（PPDownloader/GetPatterns），number 为空时用本模板的编号，
        /// bizType 不为空时只留该类模式。
        /// </summary>
        public void LoadPatterns(string number, string bizType)
        {
            if (string.IsNullOrEmpty(number)) number = Number;
            List<RegexPattern> list = new List<RegexPattern>();
            string call = string.Format(@"BizCode=GetPatterns&token={0}&ProductCode={1}&Number={2}", Global.Token, Global.ProductCode, number);
            string res = Obremex.Framework.WebServiceCaller.User.Instance.WSCall(false, "PPDownloader", call, "");
            if (!string.IsNullOrEmpty(res))
            {
                try
                {
                    List<RegexPattern> all = JsonConvert.DeserializeObject<List<RegexPattern>>(res);
                    if (all != null)
                    {
                        foreach (RegexPattern p in all)
                        {
                            // An empty bizType keeps every pattern.
                            if (string.IsNullOrEmpty(bizType) || p.BizType == bizType) list.Add(p);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.logs.AddDebug(string.Format("{0}:GetPatterns:{1}", number, ex.Message), true);
                }
            }
            // Assigned even on an empty or failed response, so an empty list counts as loaded and
            // Patterns will not retry. A bizType filter given here also limits every later lookup.
            _patterns = list;
        }

        public List<RegexPattern> Patterns
        {
            get
            {
                // Loaded on first use with this template's Number and no kind filter.
                if (_patterns == null) LoadPatterns("", "");
                return _patterns;
            }
        }

        /// <summary>
        /// The pattern of that kind and number; null when the server sent none.
        /// </summary>
        protected RegexPattern getPattern(string bizType, string number)
        {
            foreach (RegexPattern p in Patterns)
            {
                // The first match wins when the server sends duplicates. An empty bizType matches
                // any kind.
                if ((string.IsNullOrEmpty(bizType) || p.BizType == bizType) && p.Number == number) return p;
            }
            return null;
        }

        /// <summary>
        /// 编号为 key 的模式文本，没有时为""
        /// </summary>
        public string getPatternString(string key)
        {
            RegexPattern p = getPattern("", key);
            return p == null || p.Pattern == null ? "" : p.Pattern;
        }

        /// <summary>
        /// 分组 title 的取值模式（DetachValue 类、Caption 为 title 的模式）
        /// </summary>
        public List<RegexPattern> MatchDetachValue(string title)
        {
            List<RegexPattern> list = new List<RegexPattern>();
            foreach (RegexPattern p in Patterns)
            {
                // Exact, case-sensitive comparison of kind and caption.
                if (p.BizType == "DetachValue" && p.Caption == title) list.Add(p);
            }
            return list;
        }

        /// <summary>
        /// 用 patternKey 类、编号 subKey（为空时用本模板编号）的正则匹配 content，返回全部匹配
        /// </summary>
        public List<string> RequestPhotos4Match(string patternKey, string content, string subKey = "")
        {
            List<string> list = new List<string>();
            RegexPattern p = getPattern(patternKey, string.IsNullOrEmpty(subKey) ? Number : subKey);
            if (p == null || string.IsNullOrEmpty(p.Pattern) || string.IsNullOrEmpty(content)) return list;
            System.Text.RegularExpressions.MatchCollection mc = RegexHelper.Match(content, p.Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            if (mc == null) return list;
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                // Empty matches, which patterns such as "x*" can produce, are left out.
                if (!string.IsNullOrEmpty(m.Value)) list.Add(m.Value);
            }
            return list;
        }

        /// <summary>
        /// JSON 内容中由模式（JSON 路径）所指的数组；不是 JSON 或没有该数组时为 null
        /// </summary>
        public JArray RequestPhotos4Json(string patternKey, string content, string subKey = "")
        {
            RegexPattern p = getPattern(patternKey, string.IsNullOrEmpty(subKey) ? Number : subKey);
            if (p == null || string.IsNullOrEmpty(p.Pattern) || string.IsNullOrEmpty(content)) return null;
            try
            {
                JToken root = JToken.Parse(content);
                // The pattern is a JSON path. A token that is not an array gives null, just like
                // no match. A path matching several tokens throws, and the catch returns null.
                return root.SelectToken(p.Pattern) as JArray;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return null;
            }
        }

        /// <summary>
        /// 下一页的地址：ppdownloader.nextpage 类、本模板编号的模式在 content 中的第一个匹配
        /// </summary>
        public string RequestPhotoNextPageUrl(string content)
        {
            RegexPattern p = getPattern("ppdownloader.nextpage", Number);
            if (p == null || string.IsNullOrEmpty(p.Pattern)) return "";
            return RegexHelper.MatchOnceSingleLine(content, p.Pattern);
        }

        /// <summary>
        /// 由服务器分组：keys 为要的分组名（连写），field 为内容的来源名；
        /// 返回 分组名 → JSON 字符串数组
        /// </summary>
        public Hashtable WSCallDetachDataGroup(string keys, string field, string content)
        {
            Hashtable ht = new Hashtable();
            // keys is URL-encoded but field is not, so field must not contain & or =.
            string call = string.Format(@"BizCode=DetachDataGroup&token={0}&ProductCode={1}&Number={2}&Keys={3}&Field={4}", Global.Token, Global.ProductCode, Number, System.Web.HttpUtility.UrlEncode(keys), field);
            string res = Obremex.Framework.WebServiceCaller.User.Instance.WSCall(true, "PPDownloader", call, content);
            if (string.IsNullOrEmpty(res)) return ht;
            try
            {
                JObject obj = JObject.Parse(res);
                foreach (KeyValuePair<string, JToken> kv in obj)
                {
                    // String values are stored as they are. Arrays and objects become compact JSON
                    // text, e.g. ["a","b"].
                    ht[kv.Key] = kv.Value.Type == JTokenType.String ? (string)kv.Value : kv.Value.ToString(Formatting.None);
                }
            }
            catch (Exception ex)
            {
                Global.logs.AddDebug(string.Format("{0}:DetachDataGroup:{1}", Number, ex.Message), true);
            }
            return ht;
        }
        #endregion
    }
}
