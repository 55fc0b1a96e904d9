using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

// Obremex.OEM.Model.Dummy.Product builds from its fuller copy in 003_Obremex/src/OEM/Model/Dummy/Product.cs.
#if OEM_PRODUCT_COPY
namespace Obremex.OEM.Model.Dummy
{
    [Serializable]
    public class Product : ModelObject
    {
        public string ProductName { get; set;}
        public string ProductNumber { get; set;}
        public string SerialNumber { get; set;}
        public string UrlWebSite { get; set;}
        public string UrlBuy { get; set;}
        public int UserId { get; set;}
        public DateTime ExpiredDate { get; set;}
        public string Custom1 { get; set;}
        public string Custom2 { get; set;}
        public string Custom3 { get; set;}
        public string Remark { get; set;}
    }
}
#endif



namespace Obremex.Gather
{
    /// <summary>
    /// A bag of named string values. Typed subclasses map their properties onto fixed keys in
    /// Values.
    /// </summary>
    public class Entity
    {
        public Entity()
        {
            Values = new Hashtable();
            DownloadKey = "";
        }
        /// <summary>
        /// Comma-separated pattern numbers whose values need downloading, for example "3,5". Empty
        /// means none.
        /// </summary>
        public string DownloadKey { get; set; }	//是否需要下载
        public Hashtable Values { get; set; }

        /// <summary>
        /// Adds or overwrites. A key is never stored twice.
        /// </summary>
        public void SetValue(string key, string value)
        {
            if (Values.Contains(key))
                Values[key] = value;
            else
                Values.Add(key, value);
        }

        /// <summary>
        /// A missing key reads as "". A key present with a null value would throw on ToString.
        /// </summary>
        public string GetValue(string key)
        {
            if (Values.Contains(key))
            {
                return Values[key].ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns default_value both when the key is missing and when the stored text is not an
        /// integer, so "abc" and a missing key look the same.
        /// </summary>
        public int GetIntValue(string key,int default_value = -1)
        {
            if (Values.Contains(key))
            {
                string value = Values[key].ToString();
                int number = -1;
                if (int.TryParse(value, out number))
                {
                    return number;
                }
                else
                    return default_value;
            }
            else
            {
                return default_value;
            }
        }
    }

    public class DownloadRequest
    {
        public Model.UserRequest userRequest { get; set; }
        public int FinishedCount = 0;
        public int PlanCount = 0;

    }

    public class FileEntity : Entity
    {
        #region static

        public FileEntity()
        {
            downloadRequest = new DownloadRequest();
        }

        #endregion

        #region 字段
        public int FailedCount = 0;
        public string Url
        {
            get
            {
                string value = GetValue("FileUrl");
                // Scheme-relative file URLs are completed with http. The set URL below uses https
                // instead.
                if (value.StartsWith("//"))
                {
                    value = "http:" + value;
                }
                return value;
            }
            set
            {
                SetValue("FileUrl", value);
            }
        }

        public string Description
        {
            get
            {
                return GetValue("FileDescription");
            }
            set
            {
                SetValue("FileDescription", value);
            }
        }

        public string UrlBak
        {
            get
            {
                return GetValue("FileUrlBak");
            }
            set
            {
                SetValue("FileUrlBak", value);
            }
        }

        public string Name
        {
            get
            {
                return GetValue("FileName");
            }
            set
            {
                SetValue("FileName", value);
            }
        }

        public string Id
        {
            get
            {
                return GetValue("FileId");
            }
            set
            {
                SetValue("FileId", value);
            }
        }

        public string Time
        {
            get
            {
                return GetValue("FileTime");
            }
            set
            {
                SetValue("FileTime", value);
            }
        }

        public string ExtName
        {
            get
            {
                return GetValue("FileExtName");
            }
            set
            {
                SetValue("FileExtName", value);
            }
        }

        public string ShortName
        {
            get
            {
                return GetValue("ShortName");
            }
            set
            {
                SetValue("ShortName", value);
            }
        }

        //inputurl
        public string InputUrl = "";

        //下载成功
        public bool IsDownloaded = false;

        public string Refer
        {
            get
            {
                return GetValue("FileRefer");
            }
            set
            {
                SetValue("FileRefer", value);
            }
        }

        public string SecurityProtocol
        {
            get
            {
                return GetValue("FileSecurityProtocol");
            }
            set
            {
                SetValue("FileSecurityProtocol", value);
            }
        }

        public string AutoJoinGroup
        {
            get
            {
                return GetValue("AutoJoinGroup");
            }
            set
            {
                SetValue("AutoJoinGroup", value);
            }
        }

        public DownloadRequest downloadRequest { get; set; }
        #endregion

        #region 方法

        /// <summary>
        /// Appends this file's Url to a failure log in the resource folder, one line per call, as
        /// UTF-8.
        /// </summary>
        public void output_failed_url()
        {
            string folder = Obremex.CommonLib.App.Global.config.getValue("ResourceSaveFolder");
            if (string.IsNullOrEmpty(folder))
            {
                // Used when the config has no ResourceSaveFolder value.
                folder = "D:\\Output";
            }
            Obremex.CommonLib.IO.Path.createFolder(folder);
            string filename = string.Format("{0}\\图片下载失败链接.txt", folder);
            Obremex.CommonLib.IO.File.WriteLine(filename, Url + "\r\n", "utf-8");
        }

        public MSScriptControl.ScriptControl MSScriptControl { get; set; }

        /// <summary>
        /// Runs the user script's "run" function on one value. An empty script passes the value
        /// through unchanged.
        /// </summary>
        private string do_script(string script,string param)
        {
            if (string.IsNullOrEmpty(script)) return param;

            // The script control is created the first time it is needed and reused for every later
            // call on this entity; each call adds its script, so run is the one of this script.
            if (MSScriptControl == null)
            {
                MSScriptControl = new MSScriptControl.ScriptControl();
                MSScriptControl.UseSafeSubset = true;
                MSScriptControl.Language = "JavaScript";
            }
            MSScriptControl.AddCode(script);

            object[] parameters = new object[] { param };
            object value = MSScriptControl.Run("run", ref parameters);
            // A script returning null or undefined gives "" rather than throwing.
            if (value == null) return "";
            return value.ToString();
        }

        /// <summary>
        /// Applies replacement rules, one per line. "a b" replaces a with b, and a single word "a"
        /// deletes every a. A line with more than one space is skipped.
        /// </summary>
        private string replace_value(string input,string replace)
        {
            if (string.IsNullOrEmpty(replace)) return input;    

            string [] replaceArray = replace.Split('\n');
            foreach (string v in replaceArray)
            {
                // Carriage returns are stripped so CRLF text behaves like LF. A blank line splits
                // to {""} and is skipped, as Replace with an empty old value throws.
                string[] replaceValues = v.Replace("\r", "").Split(' ');
                if (replaceValues.Length == 0 || replaceValues.Length > 2 || string.IsNullOrEmpty(replaceValues[0]))
                {
                    continue;
                }
                if (replaceValues.Length == 1)
                {
                    input = input.Replace(replaceValues[0], "");
                }
                else
                {
                    input = input.Replace(replaceValues[0], replaceValues[1]);
                }
            }
            return input;
        }

        /// <summary>
        /// Pulls values out of page content using the rule's data group patterns. Only the first
        /// data group pattern is used, because every branch returns. The result is a JSON string,
        /// or "" when there are no patterns or the content cannot be parsed.
        /// </summary>
        public string detach_values(Model.Rule rule, string content,int detachCount = 9999999)
        {
            foreach (Model.RegexPattern pattern in rule.cacheListRegexPatternDataGroup)
            {
                string regpattern = pattern.Pattern;
                // A "json:KEY" pattern reads content as a JSON object and returns up to
                // detachCount items of the array under KEY, serialized again as a JSON array.
                if (regpattern.StartsWith("json:"))
                {
                    try
                    {
                        Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(content);
                        if (root != null)
                        {
                            string key = regpattern.Replace("json:", "");
                            Newtonsoft.Json.Linq.JArray array = root[key] as Newtonsoft.Json.Linq.JArray;
                            Newtonsoft.Json.Linq.JArray retValue = new Newtonsoft.Json.Linq.JArray();
                            int max = Math.Min(detachCount, array.Count);
                            if (array != null)
                            {
                                // count starts at 1, so the break fires after exactly max items
                                // are added. For example, with detachCount 3 and an array of 10,
                                // three items are kept.
                                int count = 1;
                                foreach (var item in array)
                                {
                                    retValue.Add(item);

                                    if (count >= max)
                                        break;
                                    ++count;
                                }
                                return Newtonsoft.Json.JsonConvert.SerializeObject(retValue);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    return "";

                }
                else if (regpattern.StartsWith("count:"))
                {
                    try
                    {
                        int count = 0;
                        string key = regpattern.Replace("count:", "");
                        string count_value = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(content, key);
                        int.TryParse(count_value, out count);
                        count = Math.Min(detachCount, count);
                        return Newtonsoft.Json.JsonConvert.SerializeObject(count);
                    }
                    catch (Exception ex)
                    {
                    }
                    return "";
                }
                else
                {
                    // In regex mode every detach pattern writes into one shared Entity, so the
                    // result is always a JSON array holding one element.
                    List<Entity> vList = new List<Entity>();
                    // With no detach patterns there is nothing to fill, and an empty string is
                    // returned rather than "[]".
                    if (rule.cacheListRegexPatternDetachValue.Count <= 0)
                        return "";
                    Entity v = new Entity();
                    foreach (Model.RegexPattern valuepattern in rule.cacheListRegexPatternDetachValue)
                    {
                        List<string> retList = valuepattern.Match(content);
                        foreach (string ret in retList)
                        {
                            string value = ret;
                            // The script runs before the text replacements, so replacement rules
                            // see the script's output, not the raw match.
                            value = do_script(valuepattern.JSCode, value);
                            string value_replace = replace_value(value, valuepattern.Replace);
                            // DefaultValue applies when a match is emptied by the script or the
                            // replacements. A pattern with no matches at all never reaches this
                            // line.
                            if (string.IsNullOrEmpty(value_replace))
                            {
                                value_replace = valuepattern.DefaultValue;
                            }
                            // The key is the pattern's Number. With ResultSelect "All" each later
                            // match overwrites the previous one under the same key, so only the
                            // last one is kept.
                            v.SetValue(valuepattern.Number, value_replace);
                            if (valuepattern.ResultSelect != "All")
                            {
                                break;
                            }
                        }
                        // The numbers of patterns flagged for download are collected in order as a
                        // comma list, for example "3,5,".
                        if (valuepattern.IsNeedDownload == 1)
                        {
                            v.DownloadKey = v.DownloadKey + valuepattern.Number + ",";
                        }
                    }

                    // Drops the trailing comma, so "3,5," becomes "3,5". An empty key stays empty.
                    if (v.DownloadKey.Length > 0)
                    {
                        v.DownloadKey = v.DownloadKey.Substring(0, v.DownloadKey.Length - 1);
                    }

                    vList.Add(v);
                    return Newtonsoft.Json.JsonConvert.SerializeObject(vList);
                }
            }
            return "";
        }
        #endregion
    }

    public class SetEntity : Entity
    {
        #region static

        public SetEntity()
        {
            downloadRequest = new DownloadRequest();
        }
        #endregion

        #region 字段
        public string InputUrl = "";

        public string Url
        {
            get
            {
                string value = GetValue("SetUrl");
                // Scheme-relative set URLs are completed with https, unlike FileEntity.Url.
                if (value.StartsWith("//"))
                {
                    value = "https:" + value;
                }
                return value;        
            }
            set
            {
                SetValue("SetUrl", value);
            }
        }

        /// <summary>
        /// Stored as text. -1 means missing or not numeric.
        /// </summary>
        public int Index
        {
            get
            {
                return GetIntValue("SetIndex",-1);
            }
            set
            {
                SetValue("SetIndex",value.ToString());
            }
        }

        public int Count
        {
            get
            {
                return GetIntValue("SetCount", -1);
            }
            set
            {
                SetValue("SetCount", value.ToString());
            }
        }

        public string PrivewUrl
        {
            get
            {
                return GetValue("SetPrivewUrl");
            }
            set
            {
                SetValue("SetPrivewUrl", value);
            }
        }

        public string Name
        {
            get
            {
                return GetValue("SetName");
            }
            set
            {
                SetValue("SetName", value);
            }
        }

        public string Id
        {
            get
            {
                return GetValue("SetId");
            }
            set
            {
                SetValue("SetId", value);
            }
        }

        public string Category
        {
            get
            {
                return GetValue("SetCategory");
            }
            set
            {
                SetValue("SetCategory", value);
            }
        }

        public string Time
        {
            get
            {
                return GetValue("SetDateTime");
            }
            set
            {
                SetValue("SetDateTime", value);
            }
        }

        public string Description
        {
            get
            {
                return GetValue("SetDescription");
            }
            set
            {
                SetValue("SetDescription", value);
            }
        }

        public string Type
        {
            get
            {
                return GetValue("Type");
            }
            set
            {
                SetValue("Type", value);
            }
        }
        public DownloadRequest downloadRequest { get; set; }
        #endregion

        public MSScriptControl.ScriptControl MSScriptControl { get; set; }

        private string do_script(string script, string param)
        {
            if (string.IsNullOrEmpty(script)) return param;

            if (MSScriptControl == null)
            {
                MSScriptControl = new MSScriptControl.ScriptControl();
                MSScriptControl.UseSafeSubset = true;
                MSScriptControl.Language = "JavaScript";
            }
            MSScriptControl.AddCode(script);

            object[] parameters = new object[] { param };
            object value = MSScriptControl.Run("run", ref parameters);
            if (value == null) return "";
            return value.ToString();
        }

        private string replace_value(string input, string replace)
        {
            if (string.IsNullOrEmpty(replace)) return input;

            string[] replaceArray = replace.Split('\n');
            foreach (string v in replaceArray)
            {
                string[] replaceValues = v.Replace("\r", "").Split(' ');
                if (replaceValues.Length == 0 || replaceValues.Length > 2 || string.IsNullOrEmpty(replaceValues[0]))
                {
                    continue;
                }
                if (replaceValues.Length == 1)
                {
                    input = input.Replace(replaceValues[0], "");
                }
                else
                {
                    input = input.Replace(replaceValues[0], replaceValues[1]);
                }
            }
            return input;
        }

        /// <summary>
        /// Same behavior as FileEntity.detach_values: the first data group pattern decides the
        /// mode, and the result is a JSON string or "".
        /// </summary>
        public string detach_values(Model.Rule rule, string content,int detachCount = 9999999)
        {
            foreach (Model.RegexPattern pattern in rule.cacheListRegexPatternDataGroup)
            {
                string regpattern = pattern.Pattern;
                if (regpattern.StartsWith("json:"))
                {
                    try
                    {
                        Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(content);
                        if (root != null)
                        {
                            string key = regpattern.Replace("json:", "");
                            Newtonsoft.Json.Linq.JArray array = root[key] as Newtonsoft.Json.Linq.JArray;
                            Newtonsoft.Json.Linq.JArray retValue = new Newtonsoft.Json.Linq.JArray();
                            int max = Math.Min(detachCount, array.Count);
                            if (array != null)
                            {
                                // count starts at 1, so at most max items are copied.
                                int count = 1;
                                foreach (var item in array)
                                {
                                    retValue.Add(item);

                                    if (count >= max)
                                        break;
                                    ++count;
                                }
                                return Newtonsoft.Json.JsonConvert.SerializeObject(retValue);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    return "";

                }
                else if (regpattern.StartsWith("count:"))
                {
                    try
                    {
                        int count = 0;
                        string key = regpattern.Replace("count:", "");
                        string count_value = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(content, key);
                        int.TryParse(count_value, out count);
                        count = Math.Min(detachCount, count);
                        return Newtonsoft.Json.JsonConvert.SerializeObject(count);
                    }
                    catch (Exception ex)
                    {
                    }
                    return "";
                }
                else
                {
                    List<Entity> vList = new List<Entity>();
                    if (rule.cacheListRegexPatternDetachValue.Count <= 0)
                        return "";
                    Entity v = new Entity();
                    // All detach patterns fill one Entity, and with ResultSelect "All" the last
                    // match per Number wins.
                    foreach (Model.RegexPattern valuepattern in rule.cacheListRegexPatternDetachValue)
                    {
                        List<string> retList = valuepattern.Match(content);
                        foreach (string ret in retList)
                        {
                            string value = ret;
                            value = do_script(valuepattern.JSCode, value);
                            string value_replace = replace_value(value, valuepattern.Replace);
                            if (string.IsNullOrEmpty(value_replace))
                            {
                                value_replace = valuepattern.DefaultValue;
                            }
                            v.SetValue(valuepattern.Number, value_replace);
                            if (valuepattern.ResultSelect != "All")
                            {
                                break;
                            }
                        }
                        if (valuepattern.IsNeedDownload == 1)
                        {
                            v.DownloadKey = v.DownloadKey + valuepattern.Number + ",";
                        }
                    }

                    // Removes the trailing comma from the collected download numbers.
                    if (v.DownloadKey.Length > 0)
                    {
                        v.DownloadKey = v.DownloadKey.Substring(0, v.DownloadKey.Length - 1);
                    }

                    vList.Add(v);
                    return Newtonsoft.Json.JsonConvert.SerializeObject(vList);
                }
            }
            return "";
        }

    }

    //产品
    public class ProductEntity
    {
        private static ProductEntity _Instance;
        /// <summary>
        /// Lazily created process-wide instance. The setter lets callers replace it, and the getter
        /// does no locking.
        /// </summary>
        public static ProductEntity Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ProductEntity();
                }
                return _Instance;
            }
            set
            {
                _Instance = value;
            }
        }

        public string ProductName = "";
        public string UrlWebSite = "";
        public string UrlBuy = "";

        public string Custom1 = "";
        public string Custom2 = "";
        public string Custom3 = "";
        public Framework.Model.OEMProduct entity = new Framework.Model.OEMProduct();
        /// <summary>
        /// The gathering rules that belong to this product's branding.
        /// </summary>
        public List<Model.Rule> Rules = new List<Model.Rule>();

    }


    public class TransferEntity
    {
        public TransferEntity()
        {
            listTask = new List<Model.UserRequest>();
            ListEntity = new List<FileEntity>();
        }
        public TransferCmd Cmd { get; set; }

        public List<Model.UserRequest> listTask { get; set; }

        //要传输的数据文件和模型数据
        public List<FileEntity> ListEntity { get; set; }


        //只用于任务id
        public int TaskId { get; set; }

        //只用于设置cookie
        public string CookieFlag { get; set; }

        /// <summary>
        /// Serializes a message carrying only the command. The lists are empty, not null, because
        /// the constructor creates them.
        /// </summary>
        public static string toJsonOnlyRetCode(TransferCmd cmd)
        {
            TransferEntity v = new TransferEntity();
            v.Cmd = cmd;
            return Newtonsoft.Json.JsonConvert.SerializeObject(v);
        }

        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }


    public class DTEntity
    {
        public DTEntity()
        {
           Flows = new List<FlowEntity>();
        }

        public DTStatus Status { get; set; }
        public DTCmd Cmd { get; set; }

        public List<FlowEntity> Flows { get; set; }

        /// <summary>
        /// Produces a JSON message with only Status set and an empty Flows list.
        /// </summary>
        public static string FailetoJsonStatus(DTStatus status)
        {
            DTEntity v = new DTEntity();
            v.Status = status;
            return Newtonsoft.Json.JsonConvert.SerializeObject(v);
        }

        public string toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    public class FlowEntity
    {
        public FlowEntity()
        {
            fes = new List<FileEntity>();
        }

        public FlowCmd Cmd { get; set; }

        public string Number { get; set; }
        public Model.Rule Rule { get; set; }

        public string Script { get; set; }

        public List<FileEntity> fes { get; set; }

    }

    public static class Tools
    {
        /// <summary>
        /// Matching is always case-insensitive. "Last" adds RightToLeft so the first match found is
        /// the last one in the text. Other values add nothing.
        /// </summary>
        public static RegexOptions getOption(string ResultSelect,string MatchMode)
        {
            RegexOptions option = RegexOptions.IgnoreCase;

            switch (ResultSelect)
            {
                case "Last":
                    option |= RegexOptions.RightToLeft;
                    break;
                case "First":
                    break;
                default:
                    break;
            }

            // Any MatchMode other than these two leaves the default line handling.
            switch (MatchMode)
            {
                case "SingleLine":
                    option |= RegexOptions.Singleline;
                    break;
                case "MultiLine":
                    option |= RegexOptions.Multiline;
                    break;
            }
            return option;
        }

        /// <summary>
        /// Extension helpers that apply a pattern's own ResultSelect and MatchMode options.
        /// </summary>
        public static MatchCollection Match(this Model.RegexPattern regPattern,string content)
        {
            return Obremex.CommonLib.Util.RegexHelper.Match(content, regPattern.Pattern, getOption(regPattern.ResultSelect,regPattern.MatchMode));
        }

        public static string MatchOnce(this Model.RegexPattern regPattern, string content)
        {
            return Obremex.CommonLib.Util.RegexHelper.MatchOnce(content, regPattern.Pattern, getOption(regPattern.ResultSelect, regPattern.MatchMode));
        }

        public static bool IsMatch(this Model.RegexPattern regPattern, string content)
        {
            return Obremex.CommonLib.Util.RegexHelper.HasMatch(content,regPattern.Pattern,getOption(regPattern.ResultSelect, regPattern.MatchMode));
        }
    }
}
