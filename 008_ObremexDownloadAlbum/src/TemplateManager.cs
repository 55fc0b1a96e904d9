/*
 * Builds the lists of download templates a user picks a site from. Most entries come from rules
 * fetched per category code through a web service call and turned into Python, C# or AI templates
 * according to each rule's Type. Most category builders start with a header row and append the
 * server templates. Some also append the base list from Template.GetUsableTemplate or local XML
 * rules. Each builder can drop non-multitask entries and then reorders so licensed entries come
 * before unlicensed ones. The top-level builders choose which category sets to include from the
 * trial flag, the rebranding state and the licensed serials, join them with Merge so that a Number
 * appears once, and add placeholder rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Obremex.Download.Core;
using Newtonsoft.Json;
using Obremex.Gather.Model;
using Obremex.Gather;
using Obremex.CommonLib.App;
using Obremex.Download.Album.Baidu;
using Obremex.Download.Album.Moko;
using Obremex.Download.Album.Tianya;
using Obremex.Framework.Cloud;
using Obremex.Download.Album.Custom;

namespace Obremex.Download.Album
{
    public class TemplateManager
    {
        /// <summary>
        /// Joins two lists keyed on Number: all of list1 in its order, then each list2 entry whose
        /// Number matches none in list1, in list2 order. Only list1 is searched, so two list2
        /// entries that share a Number both stay. Example: Numbers [A, B] and [B, C] give [A, B,
        /// C], and B is list1's object. Header rows carry a Number too, so a header whose Number is
        /// already present is dropped like any template. Cost is list1.Count times list2.Count
        /// comparisons.
        /// </summary>
        public static List<Template> Merge(List<Template> list1, List<Template> list2)
        {
            List<Template> result = new System.Collections.Generic.List<Template>();
            // A new list is returned and neither input list is changed, so callers reassign the
            // result.
            result.AddRange(list1);
            foreach (Template template2 in list2)
            {
                bool flag = false;
                foreach (Template template1 in list1)
                {
                    if (template1.Number == template2.Number)
                    {
                        flag = true;
                        break;
                    }  //if
                }  //foreach
                if (!flag)
                {
                    result.Add(template2);
                }  //if
            }
            return result;
        }

        /// <summary>
        /// 标版的模板获取方法
        /// </summary>
        /// <returns></returns>
        public static List<Template> GetUsableTemplate4Standard(bool isCheckLicense, bool OnlyEnableMultiTask=false)
        {
            // Standard set: server templates for the Standard code plus four built-in site
            // templates, licensed entries first when isCheckLicense is true, then a final More
            // entry. With isCheckLicense false every entry counts as unlicensed, so the order
            // stays as built.
            List<Template> list = new System.Collections.Generic.List<Template>();

            // One request for the Standard code; an empty response leaves only the four built-in
            // entries before the partition.
            list.AddRange(FromServer("Standard"));

            list.Add(new Obremex.Download.Album.Baidu.TiebaTemplate());
            list.Add(new MokoTemplate());
            list.Add(new TianyaTemplate());
            list.Add(new Obremex.Download.Album.DZTemplate());

            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                // When OnlyEnableMultiTask is true, entries whose EnabelMultiTask is false go into
                // neither group, so they vanish from the result.
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                // HasLicense only counts when isCheckLicense is true. The split is stable, so each
                // group keeps its original relative order. Example: [a(licensed), b, c(licensed)]
                // with checking on gives [a, c, b].
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            // The working list is reused as the output, so it is cleared before the two groups are
            // copied back into it.
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            // Added after the partition, so the More entry is always last whatever the license
            // state.
            list.Add(new Template() { Name = MultiLanguage.GetString("text.other.website",@"<更多网站>"), Number = "More" });

            return list;
        }

        /// <summary>
        /// Builds a template from a server Rule by its Type: Python gives pyTemplate, CSharp and
        /// IntegratedWebView give csharpTemplate, and anything else gives AITemplate. Unlike
        /// FromServer and createInstance, this also attaches the Rule itself to the template. A
        /// null rule throws as soon as its Type is read.
        /// </summary>
        public static Template rule2template(Rule rule)
        {
            Template template = null;
            switch (rule.Type)
            {
                case "Python":
                    template = new pyTemplate(rule.Caption, rule.Number);
                    template.Rule = rule;
                    template.SettingPattern = rule.SettingPattern;
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    // CountParams is called only after SettingPattern has been assigned; the AI
                    // branch neither sets SettingPattern nor calls CountParams.
                    template.CountParams();
                    break;
                case "CSharp":
                    template = new csharpTemplate(rule.Caption, rule.Number);
                    template.Rule = rule;
                    template.SettingPattern = rule.SettingPattern;
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    template.CountParams();
                    break;
                case "IntegratedWebView":
                    template = new csharpTemplate(rule.Caption, rule.Number);
                    template.Rule = rule;
                    template.SettingPattern = rule.SettingPattern;
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    template.CountParams();
                    break;
                // Any unrecognized or empty Type lands here. A null Type does too, because a
                // switch on a null string matches no case label.
                default:
                    template = new AITemplate(rule.Caption, rule.Number);
                    template.Rule = rule;
                    template.Type = TemplateType.AI;
                    template.SettingShowName = "";
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    break;
            }
            return template;
        }
        /// <summary>
        /// PPDownloader的模板获取方法
        /// </summary>
        /// <returns></returns>
        public static List<Template> GetUsableTemplates()
        {
            // Fetches every usable rule, grouped by category, in a single request and flattens the
            // groups. Each category contributes a header row of type Official that carries the
            // category Number, followed by one template per rule via rule2template. An empty
            // response, or JSON that deserializes to null, yields an empty list.
            List<Template> list = new List<Template>();

            //从服务器下载对应的正式模板
            string call = string.Format(@"BizCode=GetUsableRules&token={0}&ProductCode={1}", Global.Token, Global.ProductCode);
            string res = Obremex.Framework.WebServiceCaller.User.Instance.WSCall(false, "PPDownloader", call, "");
            if (!string.IsNullOrEmpty(res))
            {
                List<RuleCollection> ruleCollectionList = JsonConvert.DeserializeObject<List<RuleCollection>>(res);
                if (ruleCollectionList != null)
                {
                    foreach (RuleCollection collection in ruleCollectionList)
                    {
                        // No multitask filter or license partition is applied here, so rows keep
                        // the order the server sent.
                        list.Add(new Template() { Name = string.Format("<----------- 以下为 {0} ----------->",collection.category.Name), Number = collection.category.Number, Type = TemplateType.Official });
                        foreach (Rule rule in collection.rules)
                        {
                            list.Add(rule2template(rule));
                        }  //foreach
                    }
                }  //if
            }  //if
            return list;
        }
        /// <summary>
        /// PPDownloader的模板获取方法
        /// </summary>
        /// <returns></returns>
        public static List<Template> GetUsableTemplate4PPDownloader(string type, bool isCheckLicense = false)
        {
            //图片的，音频的，视频的，我们都给显示出来
            List<Template> list = new List<Template>();

            //从服务器下载对应的正式模板
            list = Merge(list, FromServer("Shop"));
            // Builds the main list from a Shop block, then the rebranded product's rules, then
            // category sets chosen by trial or license state, then the More and None rows. Merging
            // into an empty list keeps every fetched Shop entry. The Shop header is inserted only
            // when something was fetched, so an empty Shop response leaves no header.
            if (list.Count > 0)
            {
                list.Insert(0, new Template { Name = "<--以下为自选模板-->", Number = "Shop" });
            }

            // In a rebranded build the product's own rules are appended directly. Only Python and
            // CSharp rules become templates and any other Type is skipped. These entries skip the
            // Number check, so they can repeat a Number already listed.
            if (OEMManager.Instance.isOEM)
            {
                List<Rule> rules = ProductEntity.Instance.Rules;
                foreach (Rule r in rules)
                {
                    switch (r.Type)
                    {
                        case "Python":
                            pyTemplate T1 = new pyTemplate(r.Caption, r.Number);
                            T1.SettingPattern = r.SettingPattern;
                            T1.LoginFlag = r.CookieFlag;
                            T1.CharSet = r.DefaultCharSet;
                            T1.MinAppVersion = r.MinAppVersion;
                            T1.Usage = r.Usage;
                            T1.CountParams();
                            list.Add(T1);
                            break;
                        case "CSharp":
                            csharpTemplate T2 = new csharpTemplate(r.Caption, r.Number);
                            T2.SettingPattern = r.SettingPattern;
                            T2.LoginFlag = r.CookieFlag;
                            T2.CharSet = r.DefaultCharSet;
                            T2.MinAppVersion = r.MinAppVersion;
                            T2.Usage = r.Usage;
                            T2.CountParams();
                            list.Add(T2);
                            break;
                    }
                }
            }  //if

            //是否试用
            if (Global.IsTrial)
            {
                // In a trial, the set depends on whether the build is rebranded; for a rebranded
                // build the product's Custom2 string names the set to build.
                if (OEMManager.Instance.isOEM)
                {
                    List<Template> onelist = new List<Template>();
                    // Advance and All share a case, Expert joins the Advance and Custom sets, and
                    // a Custom2 value that matches no case leaves onelist empty.
                    switch (((Obremex.Framework.Model.Dummy.OEMProduct)ProductEntity.Instance.entity).Custom2)
                    {
                        case "Biz":
                            onelist = GetUsableTemplate4Biz(isCheckLicense, false);
                            break;
                        case "Art":
                            onelist = GetUsableTemplate4Art(isCheckLicense, false);
                            break;
                        case "Group":
                            onelist = GetUsableTemplate4Group(isCheckLicense, false);
                            break;
                        case "Search":
                            onelist = GetUsableTemplate4Search(isCheckLicense, false);
                            break;
                        case "Video":
                            onelist = GetUsableTemplate4Video(isCheckLicense, false);
                            break;
                        case "Data":
                            onelist = GetUsableTemplate4Data(isCheckLicense, false);
                            break;
                        case "Others":
                            onelist = GetUsableTemplate4Others(isCheckLicense, false);
                            break;
                        case "Advance":
                        case "All":
                            onelist = GetUsableTemplate4Advance(isCheckLicense, false);
                            break;
                        case "Expert":
                            onelist.AddRange(GetUsableTemplate4Advance(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Custom(isCheckLicense, false));
                            break;
                        case "Market":
                            onelist.AddRange(GetUsableTemplate4Market(isCheckLicense, false));
                            break;
                    }  //switch
                }  //if
                else
                {
                    // Non-rebranded trial users get the Advance and Custom sets with license
                    // checking turned off, so none of those entries are grouped as licensed. The
                    // Market set still follows isCheckLicense. The Custom set's templates listed
                    // already (the local ones under Group) stay where they first stand.
                    list.AddRange(GetUsableTemplate4Advance(false, false));
                    list = Merge(list, GetUsableTemplate4Custom(false, false));
                    list.AddRange(GetUsableTemplate4Market(isCheckLicense, false));
                }  //else
            }  //if
            else
            {
                // Licensed path: each serial from GetLicensedSerial names a category set, and the
                // sets are merged in serial order, so later sets add only Numbers not already
                // present. An empty serial list adds nothing here.
                List<string> licsenseList = Global.GetLicensedSerial();
                foreach (string c in licsenseList)
                {
                    string licensed = c;
                    // In a rebranded build Custom2 replaces every serial, so the same set is built
                    // once per serial and the repeats add nothing new. Example: three serials with
                    // Custom2 Art build the Art set three times, and the second and third merges
                    // find every Number already present.
                    if (OEMManager.Instance.isOEM)
                    {
                        licensed = ((Obremex.Framework.Model.Dummy.OEMProduct)ProductEntity.Instance.entity).Custom2;
                    }  //if
                    List<Template> onelist = new List<Template>();
                    switch (licensed)
                    {
                        // A serial that matches no case leaves onelist empty, and the merge below
                        // returns list's entries unchanged.
                        case "Biz":
                            onelist = GetUsableTemplate4Biz(isCheckLicense, false);
                            break;
                        case "Art":
                            onelist = GetUsableTemplate4Art(isCheckLicense, false);
                            break;
                        case "Group":
                            onelist = GetUsableTemplate4Group(isCheckLicense, false);
                            break;
                        case "Search":
                            onelist = GetUsableTemplate4Search(isCheckLicense, false);
                            break;
                        case "Video":
                            onelist = GetUsableTemplate4Video(isCheckLicense, false);
                            break;
                        case "Data":
                            onelist = GetUsableTemplate4Data(isCheckLicense, false);
                            break;
                        case "Others":
                            onelist = GetUsableTemplate4Others(isCheckLicense, false);
                            break;
                        case "Advance":
                        case "All":
                            onelist = GetUsableTemplate4Advance(isCheckLicense, false);
                            break;
                        // onelist is filled with AddRange, so it is not deduplicated itself; only
                        // entries whose Number is already in list are filtered out when it is
                        // merged.
                        case "Expert":
                            onelist.AddRange(GetUsableTemplate4Advance(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Custom(isCheckLicense, false));
                            break;
                        case "Market":
                            onelist.AddRange(GetUsableTemplate4Market(isCheckLicense, false));
                            break;
                        // SuperVIP gathers six sets into onelist before the merge; the Data set
                        // contributes nothing because it is always empty.
                        case "SuperVIP":
                            onelist.AddRange(GetUsableTemplate4Advance(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Custom(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Data(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Market(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4Video(isCheckLicense, false));
                            onelist.AddRange(GetUsableTemplate4SuperVIP(isCheckLicense, false));
                            break;
                    }  //switch
                    // Merge returns a new list each time, so reassigning list carries the growing
                    // result into the next serial.
                    list = Merge(list, onelist);
                }  //foreach
            }  //else


            // The More entry is added only outside rebranded builds, after every category set, so
            // it comes last.
            if (!OEMManager.Instance.isOEM)
            {
                //这个适合于不管是试用还是什么的都要显示的
                list.Add(new Template { Name = MultiLanguage.GetString("text.other.website", @"<更多网站>"), Number = "More" });
            }  //if [非OEM才增加这一项]

            // The None prompt row goes first only when at least two rows exist. Example: a
            // non-trial, non-rebranded build with no licensed serials and no Shop templates ends
            // with the More row alone, count 1, and gets no prompt.
            if (list.Count > 1)
            {
                list.Insert(0, new Template { Name = MultiLanguage.GetString("text.select.website", @"--请选择要下载的网站--"), Number = "None" });
            }  //if

            return list;
        }

        /// <summary>
        /// Biz set: a header row plus the Biz server templates. Unlike the other category builders,
        /// it calls CheckLicense on each entry when isCheckLicense is true and then splits on
        /// HasLicense alone. So a template that reports a license moves ahead even when checking is
        /// off.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Biz(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为电商系列-->", Number = "Biz" });
            list.AddRange(FromServer("Biz"));
            
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (isCheckLicense)
                {
                    // CheckLicense runs before HasLicense is read, so the split below sees its
                    // outcome.
                    template.CheckLicense();
                }
                if (template.HasLicense())
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Art set: a header plus the Art server templates. Unlike the Group, Search, Video,
        /// Others, Custom and SuperVIP sets, it does not append the base list from
        /// Template.GetUsableTemplate.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Art(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为艺术图片系列-->", Number = "Art" });
            list.AddRange(FromServer("Art"));

            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                // The header row is split like any other entry. When checking is on and the header
                // reports no license, every licensed template moves above it.
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Group set: a header, the Group server templates, then the base list from
        /// Template.GetUsableTemplate with the same flags. Inside the Advance set this set is built
        /// before Search, Video and Others, so Merge keeps the base templates at this position and
        /// drops their later copies.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Group(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为社区图片系列-->", Number = "Group" });
            list.AddRange(FromServer("Group"));
            // The base list receives OnlyEnableMultiTask too, and the loop below filters it again
            // on EnabelMultiTask.
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Search set: the same shape as the Group set, with the Search header and the Search
        /// server templates.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Search(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为搜索系列-->", Number = "Search" });
            list.AddRange(FromServer("Search"));
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }
        #region CreateInstance Methods
        /// <summary>
        /// Instance counterpart of rule2template that builds a template from a Rule but does not
        /// attach the Rule to it. IntegratedWebView has no case here, so it falls to the AI branch
        /// and becomes an AITemplate, whereas rule2template makes a csharpTemplate for it.
        /// </summary>
        public Template createInstance(Rule rule)
        {
            Template template = null;
            switch (rule.Type)
            {
                case "Python":
                    template = new pyTemplate(rule.Caption, rule.Number);
                    template.SettingPattern = rule.SettingPattern;
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    template.CountParams();
                    break;
                case "CSharp":
                    template = new csharpTemplate(rule.Caption, rule.Number);
                    template.SettingPattern = rule.SettingPattern;
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    template.CountParams();
                    break;
                default:
                    template = new AITemplate(rule.Caption, rule.Number);
                    template.Type = TemplateType.AI;
                    template.SettingShowName = "";
                    template.LoginFlag = rule.CookieFlag;
                    template.CharSet = rule.DefaultCharSet;
                    template.MinAppVersion = rule.MinAppVersion;
                    template.Usage = rule.Usage;
                    break;
            }
            return template;
        }
        #endregion

        #region Others Methods
        /// <summary>
        /// Fetches the rules licensed under one code and turns each into a template, using the same
        /// Type mapping as createInstance and attaching no Rule. An empty response yields an empty
        /// list. Each call is a separate web service request, so each category builder costs one
        /// request and the Advance set costs six.
        /// </summary>
        protected static List<Template> FromServer(string SerialNumber)
        {
            List<Template> list = new List<Template>();
            // The codes passed in this file are category names such as Standard, Shop, Biz, Art,
            // Custom, Market and SuperVIP.
            string call = string.Format(@"BizCode=GetLicensedRules&token={0}&ProductCode={1}&SerialNumber={2}", Global.Token, Global.ProductCode, SerialNumber);
            string res = Obremex.Framework.WebServiceCaller.User.Instance.WSCall(false, "PPDownloader", call, "");
            if (!string.IsNullOrEmpty(res))
            {
                List<Rule> ruleList = JsonConvert.DeserializeObject<List<Rule>>(res);
                foreach (Rule rule in ruleList)
                {
                    // Only the exact value 1 hides a rule; any other value, including 0, keeps it.
                    if(rule.IsPrivate == 1)
                    {
                        continue;
                    } 
                    switch (rule.Type)
                    {
                        case "Python":
                            pyTemplate T1 = new pyTemplate(rule.Caption, rule.Number);
                            T1.SettingPattern = rule.SettingPattern;
                            T1.LoginFlag = rule.CookieFlag;
                            T1.CharSet = rule.DefaultCharSet;
                            T1.MinAppVersion = rule.MinAppVersion;
                            T1.Usage = rule.Usage;
                            T1.CountParams();
                            list.Add(T1);
                            break;
                        case "CSharp":
                            csharpTemplate T2 = new csharpTemplate(rule.Caption, rule.Number);
                            T2.SettingPattern = rule.SettingPattern;
                            T2.LoginFlag = rule.CookieFlag;
                            T2.CharSet = rule.DefaultCharSet;
                            T2.MinAppVersion = rule.MinAppVersion;
                            T2.Usage = rule.Usage;
                            T2.CountParams();
                            list.Add(T2);
                            break;
                        default:
                            // Mirrors the default branch of rule2template: AI type, empty
                            // SettingShowName, and no SettingPattern or CountParams.
                            AITemplate t2 = new AITemplate(rule.Caption, rule.Number);
                            t2.Type = TemplateType.AI;
                            t2.SettingShowName = "";
                            t2.LoginFlag = rule.CookieFlag;
                            t2.CharSet = rule.DefaultCharSet;
                            t2.MinAppVersion = rule.MinAppVersion;
                            t2.Usage = rule.Usage;
                            list.Add(t2);
                            break;
                    }  //switch
                }  //foreach
            }  //if
            return list;
        }
        /// <summary>
        /// Video set: a header, the Video server templates and the base list, then the same filter
        /// and partition as the Group set.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Video(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为视频系列-->", Number = "Video" });
            list.AddRange(FromServer("Video"));
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Others set: a header, the Others server templates and the base list, filtered and
        /// partitioned like the Group set; it is the last set merged into the Advance set.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Others(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为杂类系列-->", Number = "Others" });
            list.AddRange(FromServer("Others"));
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Advance set: the Biz, Art, Group, Search, Video, Data and Others sets merged in that
        /// order, so each Number keeps its first position and later copies are dropped. The header
        /// Numbers are the category codes and differ from one another. The sub-sets are built with
        /// OnlyEnableMultiTask false, and the filter and partition then run once over the merged
        /// list.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Advance(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();

            list = Merge(list, GetUsableTemplate4Biz(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Art(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Group(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Search(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Video(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Data(isCheckLicense, false));
            list = Merge(list, GetUsableTemplate4Others(isCheckLicense, false));
            
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                // With checking on, this final split lifts licensed entries from every category
                // above all unlicensed entries, header rows included, so the grouping by category
                // is not kept for them.
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }

        /// <summary>
        /// Custom set: a Local header, templates loaded from XML files in the Rules folder under
        /// the startup path, an Expert header, the Custom server templates, an entry for creating a
        /// user-defined template, and the base list, then the usual filter and partition.
        /// </summary>
        protected static List<Template> GetUsableTemplate4Custom(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为专家系列-->", Number = "Local" });

            #region 先全部加起来
            // The folder path is built from Application.StartupPath with a trailing separator; a
            // missing folder skips local loading without error.
            string workAlbumPath = string.Format(@"{0}\Rules\", Application.StartupPath);
            if (Directory.Exists(workAlbumPath))
            {
                DirectoryInfo workAlbumRoot = new DirectoryInfo(workAlbumPath);
                FileInfo[] XmlFiles = workAlbumRoot.GetFiles("*.xml");
                foreach (FileInfo file in XmlFiles)
                {
                    XmlTemplate localTemplate = XmlTemplate.LoadFromXml(file.FullName);
                    // A file for which LoadFromXml returns null, or whose template has an empty
                    // Name, is left out; the remaining ones get their setting label assigned
                    // before they are listed.
                    if(localTemplate != null)
                    {
                        if(string.IsNullOrEmpty(localTemplate.Name))
                        {
                            continue;
                        }
                        localTemplate.SettingShowName = "设置";
                        list.Add(localTemplate);
                    }
                }  //foreach
            }  //if

            list.Add(new Template { Name = "<--以下为用户定制-->", Number = "Expert" });
            // The Expert header is added even when the Custom response is empty.
            list.AddRange(FromServer("Custom"));
            //加入一个新建自定义模板
            list.Add(new ExpertTemplate() { Name ="<新建-自定义模板>", Number = "UserDefine.Expert" });
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));
            #endregion
            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }
        /// <summary>
        /// 大数据库的模板
        /// </summary>
        /// <returns></returns>
        protected static List<Template> GetUsableTemplate4Data(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            // Returns a new empty list whatever the flags, so the Data case and the Data part of
            // the Advance and SuperVIP sets add nothing.
            List<Template> list = new List<Template>();
            return list;
        }
        /// <summary>
        /// 私信箱的模板
        /// </summary>
        /// <returns></returns>
        protected static List<Template> GetUsableTemplate4Market(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            // Market set: the header row is inserted only when the server returned Market
            // templates, so an empty fetch gives an empty list with no header. The usual filter
            // and license partition follow.
            List<Template> list = new List<Template>();
            //从服务器下载对应的正式模板
            List<Template> templates = FromServer("Market");
            if(templates.Count > 0)
            {
                list.Insert(0, new Template { Name = "<--以下为私人定制-->", Number = "Market" });
                list.AddRange(templates);
            }
            #region 先全部加起来

            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            #endregion
            return list;
        }

        /// <summary>
        /// 特供里的专配的
        /// </summary>
        /// <returns></returns>
        protected static List<Template> GetUsableTemplate4SuperVIP(bool isCheckLicense, bool OnlyEnableMultiTask = false)
        {
            // SuperVIP set: a header, the SuperVIP server templates and the base list, filtered
            // and partitioned like the Group set. It is reached only through the SuperVIP serial
            // case, which also adds the Advance, Custom, Data, Market and Video sets.
            List<Template> list = new List<Template>();
            list.Add(new Template { Name = "<--以下为特供系列-->", Number = "SuperVIP" });
            list.AddRange(FromServer("SuperVIP"));
            list.AddRange(Template.GetUsableTemplate(isCheckLicense, OnlyEnableMultiTask));

            List<Template> licenseTemplate = new System.Collections.Generic.List<Template>();
            List<Template> unlicenseTemplate = new System.Collections.Generic.List<Template>();
            foreach (Template template in list)
            {
                if (OnlyEnableMultiTask && !template.EnabelMultiTask)
                {
                    continue;
                }
                if (template.HasLicense() && isCheckLicense)
                {
                    licenseTemplate.Add(template);
                }  //if
                else
                {
                    unlicenseTemplate.Add(template);
                }  //else
            }
            list.Clear();
            list.AddRange(licenseTemplate);
            list.AddRange(unlicenseTemplate);
            return list;
        }
        #endregion
    }
}
