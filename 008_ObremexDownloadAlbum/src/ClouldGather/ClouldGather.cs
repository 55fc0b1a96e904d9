/*
 * Defines a template whose CreateSiteInstance builds a CloudSite tied to it, and the site that
 * fetches one page and turns it into a set of photos. init clears Attributes and sets Type to
 * "item", which detach_tasks needs before it adds anything. detach_tasks then adds one Set for the
 * start URL. detach_items fetches that set's page again, names the set, and asks the template for
 * the groups that configuration turns on. detach_from_hashtable then turns each returned JSON list
 * into numbered photos.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using Obremex.Download.Core;
using Gather;
using Gather.Model;
using Gather.Model.Entity.IList;
using Obremex.Gather;
using Gather.Core;
using Obremex.CommonLib.Util;
using Obremex.CommonLib.App;
using Obremex.CommonLib;

namespace Obremex.Download.Album.ClouldGather
{
    // 父类是 SiteContainer，还是 Site
    public class CloudTemplate : Template
    {
        public CloudTemplate()
        {
            // Name becomes the prefix of every set name built in detach_items.
            this.Name = "云采集";
            this.Number = "Cloud";
            this.Domain = "http://v.JD.com";
            this.Remark = "支持单品图片下载";
            this.UserInputText = "商品地址：";
            this.HelpUrl = "http://www.help-center.example/help.htm";
            this.SettingShowName = "";
            this.EnabelMultiTask = true;
            // CharSet is passed to both page fetches in CloudSite.
            this.CharSet = "UTF-8";
            this.Type = TemplateType.Site;

        }

        /// <summary>
        /// Binding this instance replaces the default template that the CloudSite constructor
        /// creates, so patterns and settings come from the registered template.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            CloudSite site = new CloudSite();
            site.CurrentTemplate = this;
            return site;
        }
    }

    public class CloudSite : Site
    {
        public CloudSite()
        {
            // Gives a site built directly a template; CreateSiteInstance overwrites it.
            this.CurrentTemplate = new CloudTemplate();
        }

        public override string check_input(string url)
        {
            // Any input passes, including empty or null.
            return "ok";
        }

        public override bool init(string url)
        {
            // After clearing, ItemId and Domain read "" until the keys are set again.
            this.Attributes.Clear();

            // "item" is the only Type that detach_tasks handles.
            this.Type = "item";

            return true;
        }


        public string ItemId
        {
            // Returns "" rather than null when the key is absent.
            get { if (Attributes.Contains("ItemId")) { return Attributes["ItemId"].ToString(); } return ""; }
        }

        public string Domain
        {
            get { if (Attributes.Contains("Domain")) { return Attributes["Domain"].ToString(); } return ""; }
        }

        /// <summary>
        /// 嗅探并设置资源
        /// </summary>
        public override bool detach_tasks()
        {
            // Patterns are loaded here; detach_items later reads the SetName pattern from the same
            // template.
            CurrentTemplate.LoadPatterns("", "");
            string url = this.StartUrl;
            // With any Type other than "item", no set is added, yet the method still returns true.
            switch (this.Type)
            {
                case "item":
                    {
                        webRequest.IsAllowAutoRedirect = true;
                        string pageContent = webRequest.getStringData(url, this.cc, this.CurrentTemplate.CharSet, 2, true);
                        if (String.IsNullOrEmpty(pageContent))
                        {
                        }
                        getBrandName(pageContent);
                        // Creates one set per start URL, with Index 1; detach_items fetches its
                        // Url again.
                        Set set = new Set();
                        set.Url = url;
                        set.Index = 1;
                        SelectedSets.Add(set);
                        break;
                    }
            }
            return true;
        }

        private void getBrandName(string content)
        {
            string brandName = "";
        }

        public override void detach_items(Set set)
        {
            webRequest.IsAllowAutoRedirect = true;
            string htm = webRequest.getStringData(set.Url, cc, CurrentTemplate.CharSet, 2, true);
            // On an empty page the set is left as it was, with no name or status.
            if (string.IsNullOrEmpty(htm))
                return;

            string pattern = CurrentTemplate.getPatternString(PatternKey.SetName.ToString());
            string setName = RegexHelper.MatchOnceMultiLine(htm, pattern);

            //如果没有在抓取的页面中找到，就在title中获取
            if (string.IsNullOrEmpty(setName))
            {
                // Lookarounds keep the tags out of the match. Without RegexOptions.Singleline, "."
                // does not match newlines, so a title that spans lines is not found.
                string strTagPattern = @"(?<=<title>).*?(?=</title>)";

                System.Text.RegularExpressions.Match matchTag = System.Text.RegularExpressions.Regex.Match(htm, strTagPattern);

                if (matchTag.Success)
                {
                    setName = matchTag.Value;
                }
            }

            // A page titled "Phone" with no pattern match gives "云采集_Phone".
            setName = CurrentTemplate.Name + "_" + setName;

            if (string.IsNullOrEmpty(setName))
                return;

            set.Parent = this;
            set.Status = SetStatus.DetachFilesSuccess;
            set.GenerateName(setName);

            //获取下载的选项
            string download_MainPhoto = CommonLib.App.Global.config.getValue("Cloud.Download.MainPhoto");
            string download_SKU = CommonLib.App.Global.config.getValue("Cloud.Download.SKU");
            string download_Description = CommonLib.App.Global.config.getValue("Cloud.Download.Description");
            string keys = "";
            // A group is requested unless its setting is "0" (off, as for the other sites); with all
            // three, the keys are "主图SKU描述", concatenated with no separator.
            keys += download_MainPhoto != "0" ? "主图" : "";
            keys += download_SKU != "0" ? "SKU" : "";
            keys += download_Description != "0" ? "描述" : "";
            // The template takes the joined keys, the "StartContent" label and the page HTML. It
            // returns a Hashtable from group title to a JSON string array.
            Hashtable ht = CurrentTemplate.WSCallDetachDataGroup(keys, "StartContent", htm);
            detach_from_hashtable(set, ht);
        }

        protected void detach_from_hashtable(Set set, Hashtable ht)
        {
            // One Rule is shared across all values; its cached pattern is reset for each value
            // from the group title.
            Obremex.Gather.Model.Rule rule = new Obremex.Gather.Model.Rule();
            foreach (DictionaryEntry de in ht)
            {
                string title = de.Key.ToString();
                List<string> values = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(de.Value.ToString());
                // A group whose JSON is the literal null is skipped.
                if (values == null)
                {
                    continue;
                }

                // Numbering restarts at 1 for each group and counts only values that parse: with
                // three values and the middle one failing, the photos get 1 and 2.
                int number = 1;
                foreach (string s in values)
                {
                    rule.cacheListRegexPatternDetachValue = CurrentTemplate.MatchDetachValue(title);
                    Entity entity = rule.detach_value(s);
                    if (entity == null)
                    {
                        continue;
                    }
                    FileEntity file = new FileEntity();
                    file.Values = entity.Values;

                    string id = file.Id;
                    string url = file.Url;
                    // Title "主图" and file name "a" give "主图a"; an empty file name leaves just the
                    // title.
                    string name = title + (string.IsNullOrEmpty(file.Name) ? "" : file.Name);
                    string ext = file.ExtName;
                    set.AddPhoto(Item.createPhoto(set, id, number, url, name, ext));
                    number++;
                }
            }
        }
    }
}
