/*
 * Defines a configurable scraping template and the site that runs it to collect image URLs from a
 * start page. CustomTemplate holds regex patterns, paging and login settings, plus a tree of
 * PageVariant rules, and round-trips all of it through an XML file with a Template root and nested
 * Variant elements. CreateSiteInstance binds a CustomSite to the template. The site then runs
 * detach_tasks, which optionally logs in and creates one Set for the start URL. detach_items
 * fetches that page, names the set and walks the variant tree, applying each rule's value pattern,
 * optional script and replacements to add photos to the set.
 */
using System;
using System.Text;
using Obremex.Download.Core;
using Obremex.CommonLib.Net;
using System.Windows.Forms;
using Obremex.CommonLib.Model;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using System.Text.RegularExpressions;
using System.Collections;
using System.Web;
using Obremex.CommonLib.App;
using Uri = Obremex.CommonLib.Net.Uri;

namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// Template whose settings are edited through CustomTemplateSettingForm and persisted by
    /// SaveToXml and LoadFromXml.
    /// </summary>
    public class CustomTemplate : XmlTemplate
    {
        /// <summary>
        /// Root node of the variant rules; the root itself carries no PageVariant, and each of its
        /// direct children is a top-level rule applied to the start page.
        /// </summary>
        public Tree UrlTree = new Tree();

        /// <summary>
        /// Defaults for a brand-new template: Number is fixed to "UserDefine.Custom" and Type to
        /// Expert until a load or edit changes them.
        /// </summary>
        public CustomTemplate()
        {
            this.Name = "<新建-模板>";
            this.Number = "UserDefine.Custom";
            this.Domain = "http://tieba.baidu.com";
            this.Remark = "通过配置模板，批量下载文件";
            this.UserInputText = "网页地址：";
            this.UserInputTip = "输入网页地址，仅能下载该网页下的图片";
            this.HelpUrl = "";
            this.SettingShowName = "配置";
            this.Type = TemplateType.Expert;
        }

        /// <summary>
        /// 标题模式
        /// </summary>
        public string TitlePattern { get; set; }

        /// <summary>
        /// 取图范围模式
        /// </summary>
        public string RangePattern { get; set; }

        /// <summary>
        /// 分离模式
        /// </summary>
        public string DetachPattern { get; set; }

        /// <summary>
        /// 分离URL所用JS脚本
        /// </summary>
        public override string DetachUrlJSScript { get; set; }

        /// <summary>
        /// 分离URL所用JS函数名称
        /// </summary>
        public string DetachUrlJSFunctionName { get; set; }

        /// <summary>
        /// 替换模式
        /// </summary>
        public string Replace { get; set; }

        /// <summary>
        /// 翻页开始
        /// </summary>
        public string PageBegin { get; set; }

        /// <summary>
        /// 翻页结束
        /// </summary>
        public string PageEnd { get; set; }

        /// <summary>
        /// 翻页URL模式
        /// </summary>
        public string PageUrlFormat { get; set; }

        /// <summary>
        /// 翻页中止标志（只要其中之一）
        /// </summary>
        public string PageAbortFlag { get; set; }

        /// <summary>
        ///翻页时间延迟（1/1000秒）
        /// </summary>
        public string PageDelay { get; set; }

        /// <summary>
        ///采集需要登录
        /// </summary>
        public bool IsNeedLogin { get; set; }

        /// <summary>
        ///所用COOKIE的域
        /// </summary>
        public string CookieDomain { get; set; }

        /// <summary>
        ///是否登录成功判断标志
        /// </summary>
        public string LoginedFlag { get; set; }

        /// <summary>
        /// 请求的头定义
        /// </summary>
        public string RequestHead { get; set; }

        /// <summary>
        /// The site is constructed with no template, so its constructor first installs an
        /// EasyTemplate; that is replaced here by this template, which CustomSite later casts back
        /// to CustomTemplate.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            CustomSite site = new CustomSite();
            site.CurrentTemplate = this;

            return site;
        }

        /// <summary>
        /// Opens the settings form modally, bound to this instance so edits apply in place, and
        /// returns the form's DialogResult.
        /// </summary>
        public override DialogResult CallSetting()
        {
            CustomTemplateSettingForm form = new CustomTemplateSettingForm();
            form.template = this;

            return form.ShowDialog();
        }

        /// <summary>
        /// Recursively turns every child node of parentNode, whatever its element name, into a
        /// PageVariant under parentTree, so the tree's depth mirrors the XML nesting.
        /// </summary>
        private static void DoLoadUrl(System.Xml.XmlDocument document, System.Xml.XmlNode parentNode, Tree parentTree)
        {
            foreach (System.Xml.XmlNode childNode in parentNode.ChildNodes)
            {
                PageVariant variant = new PageVariant();
                variant.Name = Xml.GetAttributeValue(document, childNode, "Name");
                variant.UrlPattern = Xml.GetAttributeValue(document, childNode, "UrlPattern");
                variant.DetachFrom = Xml.GetAttributeValue(document, childNode, "DetachFrom");
                variant.RangePattern = Xml.GetAttributeValue(document, childNode, "RangePattern");
                variant.ValuePattern = Xml.GetAttributeValue(document, childNode, "ValuePattern");
                variant.ValueReplace = Xml.GetAttributeValue(document, childNode, "ValueReplace");
                variant.AbortPattern = Xml.GetAttributeValue(document, childNode, "AbortPattern");
                variant.NextPageUrlFormat = Xml.GetAttributeValue(document, childNode, "NextPageUrlFormat");
                variant.Description = Xml.GetAttributeValue(document, childNode, "Description");
                variant.DetachUrlJSScript = Xml.GetAttributeValue(document, childNode, "JSScript");
                variant.DetachUrlJSFunctionName = Xml.GetAttributeValue(document, childNode, "JSFunctionName");

                // The variant's Name serves as both key and text of the tree node; the new node
                // becomes the parent for this element's own children.
                Tree currentTree = parentTree.AddChild(variant.Name, variant.Name, variant);
                DoLoadUrl(document, childNode, currentTree);
            }
        }

        /// <summary>
        /// Reads the root Template element's attributes, then the Variants subtree. Any exception
        /// is logged and null is returned, so callers must check for null.
        /// </summary>
        public static CustomTemplate LoadFromXml(System.Xml.XmlDocument document)
        {
            CustomTemplate template = new CustomTemplate();
            try
            {
                System.Xml.XmlNode node = document.SelectSingleNode("Template");

                // Number is not read from the file; it takes the same value as Name.
                template.Number = template.Name = Xml.GetAttributeValue(document, node, "Name");
                template.Remark = Xml.GetAttributeValue(document, node, "Remark");
                template.CharSet = Xml.GetAttributeValue(document, node, "CharSet");

                template.TitlePattern = Xml.GetAttributeValue(document, node, "TitlePattern");
                template.DetachUrlJSScript = Xml.GetAttributeValue(document, node, "DetachUrlJSScript");
                template.DetachUrlJSFunctionName = Xml.GetAttributeValue(document, node, "DetachUrlJSFunctionName");
                template.DetachPattern = Xml.GetAttributeValue(document, node, "DetachPattern");
                template.Replace = Xml.GetAttributeValue(document, node, "Replace");
                template.PageBegin = Xml.GetAttributeValue(document, node, "PageBegin");
                template.PageEnd = Xml.GetAttributeValue(document, node, "PageEnd");
                template.PageUrlFormat = Xml.GetAttributeValue(document, node, "PageUrlFormat");
                template.PageAbortFlag = Xml.GetAttributeValue(document, node, "PageAbortFlag");
                template.PageDelay = Xml.GetAttributeValue(document, node, "PageDelay");

                // If the file has no Variants element this is null, DoLoadUrl throws on it, and
                // the catch below turns the whole load into a null result.
                System.Xml.XmlNode variants = node.SelectSingleNode("Variants");
                DoLoadUrl(document, variants, template.UrlTree);

                template.RequestHead = Xml.GetAttributeValue(document, node, "RequestHead");

                string IsNeedLoginString = Xml.GetAttributeValue(document, node, "IsNeedLogin");
                // Only the exact string "1" means login is required; "true", "0" or a missing
                // attribute all give false.
                template.IsNeedLogin = IsNeedLoginString == "1" ? true : false;
                template.CookieDomain = Xml.GetAttributeValue(document, node, "CookieDomain");
                template.LoginedFlag = Xml.GetAttributeValue(document, node, "LoginedFlag");

                return template;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes one Variant element for the given tree node under parentNode, then recurses so
        /// child rules nest inside their parent's element.
        /// </summary>
        public void DoSaveUrl(System.Xml.XmlDocument document, System.Xml.XmlNode parentNode, Tree parent)
        {
            System.Xml.XmlNode url = document.CreateElement("Variant");

            // A node whose Value is not a PageVariant still produces an empty Variant element, and
            // its children are still written beneath it.
            PageVariant variant = parent.Value as PageVariant;
            if (variant != null)
            {
                Xml.SetAttributeName(document, url, "Name", variant.Name);
                Xml.SetAttributeName(document, url, "UrlPattern", variant.UrlPattern);
                Xml.SetAttributeName(document, url, "RangePattern", variant.RangePattern);
                Xml.SetAttributeName(document, url, "DetachFrom", variant.DetachFrom);
                Xml.SetAttributeName(document, url, "ValuePattern", variant.ValuePattern);
                Xml.SetAttributeName(document, url, "ValueReplace", variant.ValueReplace);
                Xml.SetAttributeName(document, url, "AbortPattern", variant.AbortPattern);
                Xml.SetAttributeName(document, url, "NextPageUrlFormat", variant.NextPageUrlFormat);
                Xml.SetAttributeName(document, url, "Description", variant.Description);
                Xml.SetAttributeName(document, url, "JSScript", variant.DetachUrlJSScript);
                Xml.SetAttributeName(document, url, "JSFunctionName", variant.DetachUrlJSFunctionName);
            }
            parentNode.AppendChild(url);

            if (parent.Children.Count > 0)
            {
                foreach (Tree childTree in parent.Children)
                {
                    DoSaveUrl(document, url, childTree);
                }
            }
        }

        /// <summary>
        /// Builds the whole document in memory and writes it as indented UTF-8 to filepath; returns
        /// false after logging if any step throws.
        /// </summary>
        public bool SaveToXml(string filepath)
        {
            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();

                System.Xml.XmlNode template = document.CreateElement("Template");
                document.AppendChild(template);

                string type = "";
                // Expert maps to "Expert"; Custom and every other TemplateType value are written
                // as "Custom".
                switch (this.Type)
                {
                    case TemplateType.Expert:
                        type = "Expert";
                        break;
                    case TemplateType.Custom:
                    default:
                        type = "Custom";
                        break;
                }

                Xml.SetAttributeName(document, template, "Type", type);
                Xml.SetAttributeName(document, template, "Name", this.Name);
                Xml.SetAttributeName(document, template, "Number", this.Number);
                Xml.SetAttributeName(document, template, "Remark", this.Remark);
                Xml.SetAttributeName(document, template, "CharSet", this.CharSet);

                Xml.SetAttributeName(document, template, "TitlePattern", this.TitlePattern);
                // LoadFromXml reads these four back, so they are saved too.
                Xml.SetAttributeName(document, template, "DetachUrlJSScript", this.DetachUrlJSScript);
                Xml.SetAttributeName(document, template, "DetachUrlJSFunctionName", this.DetachUrlJSFunctionName);
                Xml.SetAttributeName(document, template, "DetachPattern", this.DetachPattern);
                Xml.SetAttributeName(document, template, "Replace", this.Replace);
                Xml.SetAttributeName(document, template, "PageBegin", this.PageBegin);
                Xml.SetAttributeName(document, template, "PageEnd", this.PageEnd);
                Xml.SetAttributeName(document, template, "PageUrlFormat", this.PageUrlFormat);
                Xml.SetAttributeName(document, template, "PageAbortFlag", this.PageAbortFlag);
                Xml.SetAttributeName(document, template, "PageDelay", this.PageDelay);

                Xml.SetAttributeName(document, template, "CookieDomain", this.CookieDomain);
                Xml.SetAttributeName(document, template, "IsNeedLogin", this.IsNeedLogin ? "1" : "0");
                Xml.SetAttributeName(document, template, "LoginedFlag", this.LoginedFlag);

                // The Variants element is always written, even when empty, so LoadFromXml can find
                // it.
                System.Xml.XmlNode variants = document.CreateElement("Variants");
                template.AppendChild(variants);

                // Each top-level rule is written directly under Variants; the value-less root of
                // UrlTree has no element of its own.
                if (this.UrlTree.Children.Count > 0)
                {
                    foreach (Tree childTree in this.UrlTree.Children)
                    {
                        DoSaveUrl(document, variants, childTree);
                    }
                }

                Xml.SetAttributeName(document, template, "RequestHead", this.RequestHead);

                // The writer creates or overwrites the file at filepath.
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(filepath, Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                document.WriteTo(writer);
                writer.Close();

                return true;
            }
            catch(Exception ex)
            {
                Log.OutputException(ex);
                return false;
            }
        }

    }

    /// <summary>
    /// Runs a CustomTemplate: one set per start URL, filled with photos found by the template's
    /// variant rules.
    /// </summary>
    public class CustomSite : Site
    {
        /// <summary>
        /// Without a template argument an EasyTemplate is installed as a placeholder;
        /// CustomTemplate.CreateSiteInstance overwrites it before use.
        /// </summary>
        public CustomSite(ExpertTemplate template = null)
        {
            if (template == null)
            {
                this.CurrentTemplate = new EasyTemplate();
            }
            else
            {
                this.CurrentTemplate = template;
            }
        }

        public CSharpAssembly assembly { get; set; }

        /// <summary>
        /// Rejects a null or empty argument; otherwise clears the site's attributes so nothing
        /// carries over from an earlier run.
        /// </summary>
        public override bool init(string args)
        {
            if (String.IsNullOrEmpty(args))
            {
                return false;
            }

            this.Attributes.Clear();

            return true;
        }

        /// <summary>
        /// Expects CurrentTemplate to be a CustomTemplate; any other template makes the cast yield
        /// null and the property access throw.
        /// </summary>
        public override bool detach_tasks()
        {
            CustomTemplate template = this.CurrentTemplate as CustomTemplate;

            // The cookie domain is registered before logging in; if DoLogin reports failure, no
            // set is created and the method returns false.
            if (template.IsNeedLogin)
            {
                this.cookie_domains.Add(template.CookieDomain);
                if (!this.DoLogin(template.CookieDomain, template.LoginedFlag, "下载图片需要登录", false))
                {
                    return false;
                }
            }

            // Exactly one set is created, pointing at StartUrl with placeholder metadata;
            // detach_items later supplies its name and photos.
            Set set = new Set();
            set.Name = "";
            set.Id = "";
            set.Index = 1;
            set.Url = this.StartUrl;
            set.Category = "";
            set.PreviewUrl = "";
            set.AuthMode = AuthMode.None;
            set.HasRight = true;
            set.PhotoCount = 0;
            set.Description = "";

            this.SelectedSets.Add(set);

            return true;
        }

        /// <summary>
        /// Resolves a link found on a page against the page's URL. absPath must contain at least
        /// one slash, because a LastIndexOf result of -1 makes Substring throw.
        /// </summary>
        private static string getAbsPath(string absPath, string relPath)
        {
            // Any link starting with "http", which also covers "https", is taken as already
            // absolute.
            if (relPath.StartsWith("http"))
            {
                return relPath;
            }
            else if (relPath.StartsWith("?"))
            {
                return absPath + relPath;
            }

            string path = "";

            int idx = absPath.LastIndexOf("/");
            absPath = absPath.Substring(0, idx);

            while (relPath.StartsWith("../"))
            {
                relPath = relPath.Substring(3);
                idx = absPath.LastIndexOf("/");
                absPath = absPath.Substring(0, idx);

                path = absPath + "/" + relPath;
            }

            if (!String.IsNullOrEmpty(path)) return path;

            if (relPath.StartsWith("/"))
            {
                relPath = relPath.Substring(1);
                if (!absPath.EndsWith("/")) absPath += "/";

                path = String.Format("http://{0}/{1}", Uri.getDomain(absPath), relPath);

                return path;
            }

            // A leading "./" is dropped, so "./1.jpg" and "1.jpg" resolve to the same URL in the
            // page's folder.
            if (relPath.StartsWith("./"))
            {
                relPath = relPath.Substring(2);
            }
            path = absPath + "/" + relPath;

            return path;
        }

        /// <summary>
        /// Substitutes the current-page and start-address placeholders; every occurrence of each is
        /// replaced.
        /// </summary>
        private string replace_sys_keywords(string input, int curPage, string startUrl)
        {
            input = input.Replace("[当前页码]", curPage.ToString());
            input = input.Replace("[起始地址]", startUrl);

            return input;
        }

        /// <summary>
        /// Currently applies only the system placeholders; the template and content arguments do
        /// not affect the result.
        /// </summary>
        private string replace_keywords(string urlFormat, int curPage, string startUrl, CustomTemplate template, string main_content, string page_content)
        {
            urlFormat = this.replace_sys_keywords(urlFormat, curPage, startUrl);

            return urlFormat;
        }

        public MSScriptControl.ScriptControl MSScriptControl { get; set; }

        /// <summary>
        /// Passes a matched value through a JavaScript function; with no script the input is
        /// returned unchanged.
        /// </summary>
        private string do_script(string input, string script, string functionName)
        {
            if (String.IsNullOrEmpty(script))
            {
                return input;
            }

            // The script control is created once per site, with the template's script, and reused
            // for every later value; each call adds its own script, so functionName is the one of
            // this script.
            if (this.MSScriptControl == null)
            {
                ExpertTemplate template = this.CurrentTemplate as ExpertTemplate;
                this.MSScriptControl = new MSScriptControl.ScriptControlClass();
                this.MSScriptControl.UseSafeSubset = true;
                this.MSScriptControl.Language = "JavaScript";
                this.MSScriptControl.AddCode(template.DetachUrlJSScript);
            }
            this.MSScriptControl.AddCode(script);

            // The value is the function's single argument; a null return becomes an empty string
            // and anything else is converted with ToString.
            object[] jsParam = new object[] { input };
            object retValue = this.MSScriptControl.Run(functionName, ref jsParam);
            if (retValue == null)
            {
                return "";
            }

            return retValue.ToString();
        }

        /// <summary>
        /// Applies replacement rules, one per line, in order: "old new" replaces old with new, and
        /// a lone "old" deletes it. For example, rules "_s _b" then "?x" turn "a_s.jpg?x" into
        /// "a_b.jpg".
        /// </summary>
        private string replace_value(string input, string replace)
        {
            if (String.IsNullOrEmpty(replace)) return input;

            string[] lines = replace.Split('\n');
            foreach (string line in lines)
            {
                string tmp_line = line.Replace("\r", "");
                string[] items = tmp_line.Split(' ');
                // Lines with three or more space-separated parts are ignored, so neither side of a
                // rule may contain a space; a line starting with a space is skipped too.
                if (items.Length >= 3) continue;
                if (String.IsNullOrEmpty(items[0])) continue;
                if (items.Length == 1)
                {
                    input = input.Replace(items[0], "");
                }
                else
                {
                    input = input.Replace(items[0], items[1]);
                }
            }

            return input;
        }

        /// <summary>
        /// Sets one request header per line of RequestHead, written as "Name:Value".
        /// </summary>
        private void http_request_head(CustomTemplate template)
        {
            if (String.IsNullOrEmpty(template.RequestHead)) return;

            string[] lines = template.RequestHead.Split('\n');
            foreach (string line in lines)
            {
                string tmp_line = line.Replace("\r", "");
                string[] items = tmp_line.Split(':');
                // A line must split into exactly two parts, so a value that itself contains a
                // colon, such as a URL, is skipped. Text after the colon is passed on as it is,
                // including any leading space.
                if (items.Length != 2) continue;

                webRequest.SetHeaderValue(items[0], items[1]);
            }
        }

        /// <summary>
        /// Entry point for a set: gives up at once if the gather manager is not enabled, otherwise
        /// fetches the start page, names the set and hands the page to the variant rules.
        /// </summary>
        public override void detach_items(Set set)
        {
            if (!Engine.GatherManager.Instance.EnableRun) return;

            Engine.GatherManager.Instance.RunPause();

            CustomTemplate template = this.CurrentTemplate as CustomTemplate;

            string charset = template.CharSet;
            // An empty CharSet falls back to utf-8 for the start page; an empty response ends the
            // method with the set's status and photos unchanged.
            if (String.IsNullOrEmpty(charset)) charset = "utf-8";
            string content = this.webRequest.getStringData(this.StartUrl, this.cc, charset, 2);
            if (String.IsNullOrEmpty(content)) return;

            string title = "";
            // With no TitlePattern the HTML title is used, e.g. "<title>Spring</title>" gives
            // "Spring"; a custom pattern's match is URL-decoded as well.
            if (String.IsNullOrEmpty(template.TitlePattern))
            {
                title = RegexHelper.MatchOnce(content, @"(?<=<title>).*?(?=</title>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            else
            {
                title = RegexHelper.MatchOnceMultiLine(content, template.TitlePattern);
                title = HttpUtility.UrlDecode(title);
            }
            // The template name is always prefixed, e.g. template "Gallery" and title "Spring"
            // give "Gallery_Spring".
            title = template.Name + "_" + title;

            set.Parent = this;
            set.Status = SetStatus.Detach;
            set.GenerateName(title);

            this.detach_rules(set, content);
        }

        /// <summary>
        /// Applies one rule to a page, follows its paging, then applies each child rule to the same
        /// page content.
        /// </summary>
        private void detach_url_tree(Set set, Tree tree, string content)
        {
            CustomTemplate template = this.CurrentTemplate as CustomTemplate;

            PageVariant variant = tree.Value as PageVariant;

            this.detach_photos_in_current_page(set, content, variant);

            // Paging starts only when AbortPattern matches the current page and continues while
            // each fetched page still matches; the first page without a match, or an empty
            // response, ends it.
            string abort_content = RegexHelper.MatchOnceSingleLine(content, variant.AbortPattern);
            if (!String.IsNullOrEmpty(abort_content))
            {
                string url_format = variant.NextPageUrlFormat;
                string url = this.replace_url_format(url_format);

                string page_content = this.webRequest.getStringData(url, this.cc, template.CharSet, 2);
                this.detach_photos_in_current_page(set, page_content, variant);
                while (!String.IsNullOrEmpty(page_content))
                {
                    abort_content = RegexHelper.MatchOnceSingleLine(page_content, variant.AbortPattern);
                    if (String.IsNullOrEmpty(abort_content)) break;

                    page_content = this.webRequest.getStringData(this.replace_url_format(url_format), this.cc, template.CharSet, 2);
                    this.detach_photos_in_current_page(set, page_content, variant);

                    // PageDelay is in milliseconds, with 100 when it is empty. A non-numeric value
                    // makes TryParse set delay to 0, so there is no wait between pages.
                    int delay = 100;
                    if (!String.IsNullOrEmpty(template.PageDelay))
                    {
                        int.TryParse(template.PageDelay, out delay);
                    }
                    System.Threading.Thread.Sleep(delay);
                }
            }

            // Children receive this level's original content, not the paged content fetched above.
            foreach (Tree childTree in tree.Children)
            {
                this.detach_url_tree(set, childTree, content);
            }
        }

        string replace_url_format(string url_format)
        {
            return "";
        }

        /// <summary>
        /// Adds one photo per distinct match of the rule's ValuePattern in content.
        /// </summary>
        private void detach_photos_in_current_page(Set set, string content, PageVariant pv)
        {
            // Duplicates are tracked only within this call, so the same URL found on two pages is
            // added twice.
            Hashtable htHistory = new Hashtable();

            MatchCollection mc = RegexHelper.MatchSingleLine(content, pv.ValuePattern);
            foreach (Match m in mc)
            {
                string photo_url = m.Value;
                if (String.IsNullOrEmpty(photo_url)) continue;
                string url = photo_url;
                if (String.IsNullOrEmpty(url)) continue;
                // Duplicate checks use the raw matched text, before the script and replacement
                // rules change it.
                if (htHistory.Contains(url)) continue;
                else
                {
                    htHistory.Add(url, url);
                }
                // Order matters: the script runs first, then the replacement rules, then
                // resolution to an absolute URL.
                url = this.do_script(url, pv.DetachUrlJSScript, pv.DetachUrlJSFunctionName);
                url = this.replace_value(url, pv.ValueReplace);
                // Relative links are resolved against the set's URL, which is the start page, even
                // when the content came from a later page.
                url = CustomSite.getAbsPath(set.Url, url);
                // Photo numbers are 1-based and continue across pages and rules, e.g. a set
                // already holding 5 photos gets photo 6 next.
                int idx = set.Photos.Count + 1;
                string filename = Uri.getShortFilename(url);
                set.AddPhoto(Item.createPhoto(set, idx.ToString(), idx, url, filename));
            }
        }

        /// <summary>
        /// Runs each top-level rule against the start page; deeper rules are reached through
        /// detach_url_tree's recursion.
        /// </summary>
        private void detach_rules(Set set, string content)
        {
            CustomTemplate template = this.CurrentTemplate as CustomTemplate;
            foreach (Tree childTree in template.UrlTree.Children)
            {
                this.detach_url_tree(set, childTree, content);
            }
        }
    }
}
