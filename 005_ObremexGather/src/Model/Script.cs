/*
 * Runs the Python text held in SourceCode through IronPython and turns the results of its
 * functions into .NET values: strings, booleans, string lists, hashtables, FileEntity lists and
 * SetEntity lists. Every instance shares one static engine, but each has its own scope, and
 * executing the source into that scope defines the functions that are then looked up by name and
 * called with the content and an optional param. pyGet rewrites the source first, then executes it
 * only once per distinct text, using a hash cache that Clear empties. The detach_* methods compile
 * and execute the unchanged source on every call and go through one dispatcher function in the
 * script. Script functions pass records back as strings of tag-wrapped fields, which are cut apart
 * with regular expressions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IronPython.Hosting;
using IronPython.Runtime;
using Microsoft.Scripting.Hosting;
using System.IO;
using System.Text.RegularExpressions;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// Serializable Python script model that adds IronPython execution to the base Script's fields,
    /// such as SourceCode, BizCode and Action.
    /// </summary>
    [Serializable]
    public class Script : Obremex.Gather.Model.Dummy.Script
    {
        /// <summary>
        /// Per-instance scope that holds whatever names the executed source defines; every call on
        /// this instance reads its functions from here.
        /// </summary>
        private ScriptScope _scope1 = null;
        /// <summary>
        /// Static, so one engine serves every Script instance in the process; it is created on
        /// first use by enginePython.
        /// </summary>
        private static ScriptEngine _engine1 = null;

        /// <summary>
        /// Cache used by pyGet: the keys are MD5 hashes of the rewritten source, and each value is
        /// the ScriptSource that was executed into _scope1. A key being present means that the
        /// source's functions already exist in the scope.
        /// </summary>
        private Hashtable htScript = new Hashtable();

        public Script() : base()
        {
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public Script Clone()
        {
            // Only the persisted fields are copied. The clone starts with an empty cache and no
            // scope, so its first call executes the script again in a new scope, while still using
            // the shared static engine.
            Script s = new Script();
            s.Action = this.Action;
            s.BizCode = this.BizCode;
            s.Caption = this.Caption;
            s.ID = this.ID;
            s.Order = this.Order;
            s.RuleId = this.RuleId;
            s.ScriptLanguage = this.ScriptLanguage;
            s.SourceCode = this.SourceCode;
            s.VIPLevel = this.VIPLevel;
            return s;
        }

        /// <summary>
        /// 引擎
        /// </summary>
        private ScriptEngine enginePython
        {
            get
            {
                // This getter creates the scope only when it also creates the engine. An instance
                // made after the engine already exists gets its scope later, from scopePython.
                if(_engine1==null)
                {
                    _engine1 = Python.CreateEngine();
                    if (_engine1 != null)
                    {
                        _scope1 = _engine1.CreateScope();
                    }
                }
                return _engine1;
            }
        }

        /// <summary>
        /// 作用域
        /// </summary>
        private ScriptScope scopePython
        {
            get
            {
                if (_scope1 == null)
                {
                    // This relies on _engine1 already existing. Every public method reads
                    // enginePython before scopePython, so the engine is created first.
                    _scope1 = _engine1.CreateScope();
                }
                return _scope1;
            }
        }

        /// <summary>
        /// 判断脚本中某方法是否存在
        /// </summary>
        /// <param name="fn_name"></param>
        /// <returns></returns>
        public bool methodExist(string fn_name)
        {
            // Touching both properties here makes sure the engine and scope are created, even
            // though the test that follows is plain text.
            if (enginePython == null) return false;
            if (scopePython == null) return false;
            // This is a substring test on the source and nothing is compiled. "def get" is also
            // found in a source that only defines get_list, and a def inside a comment or string
            // also counts.
            if (this.SourceCode.Contains("def "+fn_name))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 清理内存
        /// </summary>
        public void Clear()
        {
            // After this, the next pyGet call executes the source into the scope again, even if
            // the source text is unchanged.
            htScript.Clear();
        }

        /// <summary>
        /// Calls the script function fn_name with content, and also with param when param is not
        /// null, then converts the result according to T. If T is not one of the handled types, or
        /// if anything throws, the caller gets default(T): null for the reference types and false
        /// for bool.
        /// </summary>
        public T pyGet<T>(string fn_name, string content, object param = null)
        {
            T rtn = default(T);
            if (enginePython == null) return rtn;
            if (scopePython == null) return rtn;

            try
            {
                // Replaces the placeholder with the program folder, doubling each backslash so the
                // path stays valid inside a Python string literal. For example, C:\App becomes
                // C:\\App. SourceCode itself is overwritten, so the change persists on this
                // instance.
                this.SourceCode = this.SourceCode.Replace("{@AppFolder}", Obremex.CommonLib.App.Global.getAppPath(Obremex.CommonLib.App.AppType.Program).Replace("\\","\\\\"));

                var hashPath = string.Format(@"{0}\Python\tools\string.py", Obremex.CommonLib.App.Global.getAppPath(Obremex.CommonLib.App.AppType.Program));
                if (File.Exists(hashPath))
                {
                    // Removes any string.py under the program's Python\tools folder before the
                    // script is compiled or run.
                    File.Delete(hashPath); //强制删除
                }

                // The variable-length lookbehind renames every "string" that follows "import" on
                // the same line. "import re, string" becomes "import re, tx_str". Because . does
                // not match a newline, a "string" on a later line is left alone.
                this.SourceCode = Regex.Replace(this.SourceCode, @"(?<=import\s+.*?)string", "tx_str");
                //处理sourcecode
                var sourceKey = Obremex.CommonLib.App.Cryptography.MD5.Encrypt16(this.SourceCode);

                // The hash is taken after both rewrites, so an unchanged script is executed only
                // once per instance until Clear is called. After that, only the function lookup
                // and call run.
                if (!htScript.Contains(sourceKey))
                {
                    ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                    CompiledCode cc = ss.Compile();
                    var o = cc.Execute(scopePython);
                    htScript.Add(sourceKey, ss);
                }

                Type type = typeof(T);

                if (type == typeof(string))
                {
                    string code = "";
                    dynamic fn = scopePython.GetVariable(fn_name);

                    if (param == null)
                    {
                        // The result is stringified through ToString, so a Python number or list
                        // comes back as its text.
                        dynamic result = fn(content);
                        code = result.ToString();
                    }
                    else
                    {
                        dynamic result = fn(content, param);
                        code = result.ToString();
                    }
                    try
                    {
                        rtn = (T)(dynamic)System.Text.RegularExpressions.Regex.Unescape(code);
                    }
                    catch (Exception)
                    {
                        rtn = (T)(dynamic)code;
                    }
                }
                else if (type == typeof(bool))
                {
                    dynamic fn = scopePython.GetVariable(fn_name);
                    if (fn_name == "browser_callback")
                    {
                        // For this function name, param is passed even when it is null, so the
                        // Python function receives None as its second argument instead of being
                        // called with content alone.
                        rtn = fn(content, param);
                    }
                    else
                    {
                        if (param == null)
                        {
                            // The dynamic result is converted to bool on assignment. A result that
                            // cannot be converted throws and ends in the catch, which returns
                            // false.
                            rtn = fn(content);
                        }
                        else
                        {
                            rtn = fn(content, param);
                        }
                    }    
                }
                else if (type == typeof(object))
                {
                    dynamic fn = scopePython.GetVariable(fn_name);

                    if (param == null)
                    {
                        // Called only for its effect inside the script. The value is discarded and
                        // rtn stays null.
                        object obj = fn(content);
                    }
                    else
                    {
                        object obj = fn(content, param);
                    }
                }
                else if (type == typeof(List<string>))
                {
                    List<string> list = new List<string>();
                    dynamic fn = scopePython.GetVariable(fn_name);
                    PythonList obj = new PythonList();

                    if (param == null)
                    {
                        obj = fn(content);
                    }
                    else
                    {
                        obj = fn(content, param);
                    }

                    // Each element is cast to string. A non-string element, such as a Python int,
                    // throws InvalidCastException, and the catch then returns null instead of a
                    // partial list.
                    foreach (string item in obj)
                    {
                        list.Add(item);
                    }
                    rtn = (dynamic)list;
                }
                else if (type == typeof(Hashtable))
                {
                    Hashtable hash = new Hashtable();
                    dynamic fn = scopePython.GetVariable(fn_name);
                    PythonDictionary obj = new PythonDictionary();
                    if (param == null)
                    {
                        obj = fn(content);
                    }
                    else
                    {
                        obj = fn(content, param);
                    }
                    // Keys and values are both stringified, so Python keys 1 and "1" collapse into
                    // "1", and the one iterated last wins. A None value makes ToString fail
                    // through a null reference, and the method then returns null.
                    foreach (KeyValuePair<object, object> item in obj)
                    {
                        string key = item.Key.ToString();
                        string value = item.Value.ToString();
                        if (hash.Contains(key))
                        {
                            hash[key] = value;
                        }
                        else
                        {
                            hash.Add(key, value);
                        }
                    }

                    rtn = (dynamic)hash;
                }
                else if (type == typeof(List<Obremex.Gather.FileEntity>))
                {
                    List<Obremex.Gather.FileEntity> file_list = new List<Obremex.Gather.FileEntity>();
                    dynamic fn = scopePython.GetVariable(fn_name);
                    PythonList obj = new PythonList();
                    dynamic code = null;
                    if (param == null)
                    {
                        code = fn(content);
                    }
                    else
                    {
                        code = fn(content, param);
                    }

                    // A None result or a result that is not a list gives an empty list, not null.
                    if (code != null)
                    {
                        obj = code as PythonList;
                        if (obj != null)
                        {
                            foreach (string item in obj)
                            {
                                string fe_name
                                    = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(item, "(?<=<fe_name>).*(?=</fe_name>)");
                                // Name, description, Url and UrlBak are unescaped so escapes
                                // produced by the script become real characters. The other fields
                                // are stored exactly as matched.
                                fe_name = System.Text.RegularExpressions.Regex.Unescape(fe_name);
                                string fe_id = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_id>).*?(?=</fe_id>)");
                                string fe_datetime =
                                    Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_datetime>).*?(?=</fe_datetime>)");
                                string fe_index_str =
                                    Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_index>).*?(?=</fe_index>)");
                                string fe_description = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(item, "(?<=<fe_description>).*?(?=</fe_description>)");
                                fe_description = System.Text.RegularExpressions.Regex.Unescape(fe_description);
                                string fe_extname = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_extname>).*?(?=</fe_extname>)");
                                string fe_url = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_url>).*?(?=</fe_url>)");
                                string fe_urlbak = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_urlbak>).*?(?=</fe_urlbak>)");
                                string fe_refer = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_refer>).*?(?=</fe_refer>)");
                                string fe_sp = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_sp>).*?(?=</fe_sp>)");
                                string fe_autojoin_group = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_autojoin_group>).*?(?=</fe_autojoin_group>)");
                                string fe_shortname = Obremex.CommonLib.Util.RegexHelper.MatchOnceSingleLine(item, "(?<=<fe_shortname>).*(?=</fe_shortname>)");
                                var dt = DateTime.Now;

                                Obremex.Gather.FileEntity se = new Obremex.Gather.FileEntity();
                                se.Id = fe_id;
                                se.Description = fe_description;
                                se.ExtName = fe_extname;
                                se.Name = fe_name;
                                se.ShortName = fe_shortname;
                                se.Time = fe_datetime;
                                se.Url = System.Text.RegularExpressions.Regex.Unescape(fe_url);
                                se.UrlBak = System.Text.RegularExpressions.Regex.Unescape(fe_urlbak);
                                se.Refer = fe_refer;
                                se.SecurityProtocol = fe_sp;
                                se.AutoJoinGroup = fe_autojoin_group;
                                file_list.Add(se);
                            }
                        }
                    }
                    rtn = (dynamic)file_list;
                }
                else if (type == typeof(List<SetEntity>))
                {
                    List<SetEntity> set_list = new List<SetEntity>();
                    dynamic fn = scopePython.GetVariable(fn_name);
                    PythonList obj = new PythonList();
                    dynamic code = null;
                    if (param == null)
                    {
                        code = fn(content);
                    }
                    else
                    {
                        code = fn(content, param);
                    }

                    if (code != null)
                    {
                        obj = code as PythonList; 
                        // A script that returns a plain string instead of a list is treated as
                        // reporting an error. The exception message wraps that text, and the outer
                        // catch logs it and returns null instead of a list.
                        if (code.GetType() == "a".GetType())
                        {
                            throw new Exception(string.Format("运行脚本时发生错误：{0}", code.ToString()));
                        }
                        else
                        {
                            foreach (string item in obj)
                            {
                                string fe_name
                                    = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_name>).*?(?=</se_name>)");
                                fe_name = System.Text.RegularExpressions.Regex.Unescape(fe_name);
                                string fe_id = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_id>).*?(?=</se_id>)");
                                string fe_type = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_type>).*?(?=</se_type>)");
                                string fe_datetime =
                                    Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_datetime>).*?(?=</se_datetime>)");
                                string fe_index_str =
                                    Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_index>).*?(?=</se_index>)");
                                int fe_index = -1;
                                // TryParse writes 0 on failure, so a missing or non-numeric
                                // se_index tag gives an Index of 0 and not the -1 set just above.
                                // The same holds for se_count below.
                                int.TryParse(fe_index_str, out fe_index);
                                string fe_description = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_description>).*?(?=</se_description>)");
                                fe_description = System.Text.RegularExpressions.Regex.Unescape(fe_description);
                                string fe_category = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_category>).*?(?=</se_category>)");
                                string fe_url = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_url>).*?(?=</se_url>)");
                                string fe_preview = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_preview>).*?(?=</se_preview>)");
                                string fe_count_str = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_count>).*?(?=</se_count>)");
                                int fe_count = -1;
                                int.TryParse(fe_count_str, out fe_count);
                                var dt = DateTime.Now;

                                SetEntity se = new SetEntity();
                                se.Id = fe_id;
                                se.Type = fe_type;
                                se.Description = fe_description;
                                se.Category = fe_category;
                                se.Index = fe_index;
                                se.Name = fe_name;
                                se.Time = fe_datetime;
                                se.Url = fe_url;
                                se.PrivewUrl = fe_preview;
                                se.Count = fe_count;
                                set_list.Add(se);
                            }
                        }
                    }
                    rtn = (dynamic)set_list;
                }
            }
            catch (Exception ex)
            {
                // The log line is "BizCode:fn_name:message", which shows which script and which
                // function failed.
                string err = string.Format("{0}:{1}:{2}", this.BizCode, fn_name, ex.Message);
                Obremex.CommonLib.App.Global.logs.AddDebug(err, true);
                // rtn is still default(T) unless the failure happened after it was assigned, and
                // every branch assigns it only as its last step.
                return rtn;
            }

            return rtn;
        }

        /// <summary>
        /// Executes the whole source into this instance's scope on every call, with no caching and
        /// without pyGet's rewrites. It then calls the script's detach_value dispatcher with
        /// sub_fn_name as its first argument. On any failure it logs the message and the full
        /// source and returns an empty string.
        /// </summary>
        public string detach_value(string sub_fn_name, string content, object param = null)
        {
            string lastValue = "";
            if (enginePython == null) return lastValue;
            if (scopePython == null) return lastValue;
            try
            {

                ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                CompiledCode cc = ss.Compile();
                var o = cc.Execute(scopePython);


                dynamic fn_main = scopePython.GetVariable("detach_value");

                if (param == null)
                {
                    // Without param, the text is returned exactly as the script gave it. Only the
                    // branch with param runs Regex.Unescape, so the same script output can differ
                    // between the two call forms.
                    dynamic results = fn_main(sub_fn_name, content);
                    string code = results.ToString();
                    lastValue = code;
                }
                else
                {
                    var results = fn_main(sub_fn_name, content, param);
                    string code = results.ToString();
                    lastValue = System.Text.RegularExpressions.Regex.Unescape(code);
                }
            }
            catch (Exception ex)
            {
                Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message, true);
                Obremex.CommonLib.App.Global.logs.AddDebug(this.SourceCode, true);
            }

            return lastValue;
        }

        /// <summary>
        /// Calls the script's detach_hashs dispatcher after executing the source again. Each
        /// returned item is a single "&lt;key&gt;value&lt;/key&gt;" string that is split into one
        /// table entry.
        /// </summary>
        public Hashtable detach_hashs(string sub_fn_name, string content, object param = null)
        {
            Hashtable htValue =new Hashtable();

            if (enginePython == null) return htValue;
            if (scopePython == null) return htValue;

            try
            {
                ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                CompiledCode cc = ss.Compile();
                var o = cc.Execute(scopePython);

                dynamic fn_main = scopePython.GetVariable("detach_hashs");

                IronPython.Runtime.PythonList results = new PythonList();
                if (param == null)
                {
                    results = fn_main(sub_fn_name, content);
                }
                else
                {
                    results = fn_main(sub_fn_name, content,param);
                }
                foreach (string item in results)
                {
                    // The key is the text between the first < and the next >. For
                    // "<title>Hello</title>" the key is "title", and the pattern built below,
                    // (?<=<title>).*?(?=</title>), yields "Hello".
                    string key = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<).*?(?=>)");
                    string startKeySign = string.Format("<{0}>",key);
                    string endKeySign = string.Format("</{0}>", key);
                    string scanSign = string.Format("(?<={0}).*?(?={1})", startKeySign, endKeySign);
                    string value = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, scanSign);

                    // A repeated key overwrites the earlier value, so the last item with that tag
                    // wins.
                    if (htValue.Contains(key))
                    {
                        htValue[key] = value;
                    }
                    else
                    {
                        htValue.Add(key, value);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Entries added before the failure stay in the table and are returned along with
                // it.
                Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message, true);
            }

            return htValue;
        }

        /// <summary>
        /// Calls the script's detach_values dispatcher and copies its list of strings. A non-string
        /// element throws, and the items copied before it are still returned.
        /// </summary>
        public List<string> detach_values(string sub_fn_name, string content, object param = null)
        {
            List<string> list = new List<string>();
            if (enginePython == null) return list;
            if (scopePython == null) return list;

            try
            {
                ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                CompiledCode cc = ss.Compile();
                var o = cc.Execute(scopePython);

                dynamic fn_main = scopePython.GetVariable("detach_values");

                IronPython.Runtime.PythonList results = new PythonList();
                if (param == null)
                {
                    results = fn_main(sub_fn_name, content);
                }
                else
                {
                    results = fn_main(sub_fn_name, content,param);
                }
                foreach (string item in results)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message, true);
            }

            return list;
        }

        /// <summary>
        /// A reduced version of the FileEntity branch in pyGet. It executes the source again, calls
        /// the script's detach_files dispatcher, and fills only description, extension, name, time,
        /// Url and UrlBak. Id is not set and nothing is unescaped.
        /// </summary>
        public List<Obremex.Gather.FileEntity> detach_files(string sub_fn_name, string content, object param = null)
        {
            List<Obremex.Gather.FileEntity> list = new List<Obremex.Gather.FileEntity>();
            if (enginePython == null) return list;
            if (scopePython == null) return list;

            try
            {
                ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                CompiledCode cc = ss.Compile();
                var o = cc.Execute(scopePython);

                dynamic fn_main = scopePython.GetVariable("detach_files");

                IronPython.Runtime.PythonList results = new PythonList();
                if (param == null)
                {
                    results = fn_main(sub_fn_name, content);
                }
                else
                {
                    results = fn_main(sub_fn_name, content,param);
                }
                // A None or non-list result makes this loop throw. The catch logs it and the
                // method returns the list as built so far.
                foreach(string item in results)
                {
                    string fe_name
                        = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_name>).*?(?=</fe_name>)");
                    string fe_id = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_id>).*?(?=</fe_id>)");
                    string fe_datetime =
                        Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_datetime>).*?(?=</fe_datetime>)");
                    string fe_index_str =
                        Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_index>).*?(?=</fe_index>)");
                    string fe_description = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_description>).*?(?=</fe_description>)");
                    string fe_extname = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_extname>).*?(?=</fe_extname>)");
                    string fe_url = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_url>).*?(?=</fe_url>)");
                    string fe_urlbak = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<fe_urlbak>).*?(?=</fe_urlbak>)");
                    var dt = DateTime.Now;

                    Obremex.Gather.FileEntity se = new Obremex.Gather.FileEntity();
                    se.Description = fe_description;
                    se.ExtName = fe_extname;
                    se.Name = fe_name;
                    se.Time = fe_datetime;
                    se.Url = fe_url;
                    se.UrlBak = fe_urlbak;
                    list.Add(se);
                }
            }
            catch (Exception ex)
            {
                Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message, true);
            }

            return list;
        }

        /// <summary>
        /// A reduced version of the SetEntity branch in pyGet. It calls the script's detach_sets
        /// dispatcher and fills the entities without Id or Type and without unescaping. A plain
        /// string result gets no special check and fails in the loop, where it is caught and
        /// logged.
        /// </summary>
        public List<SetEntity> detach_sets(string sub_fn_name, string content, object param = null)
        {
            List<SetEntity> list = new List<SetEntity>();
            if (enginePython == null) return list;
            if (scopePython == null) return list;

            try
            {
                ScriptSource ss = enginePython.CreateScriptSourceFromString(this.SourceCode);
                CompiledCode cc = ss.Compile();
                var o = cc.Execute(scopePython);

                dynamic fn_main = scopePython.GetVariable("detach_sets");

                IronPython.Runtime.PythonList results = new PythonList();
                if (param == null)
                {
                    results = fn_main(sub_fn_name, content);
                }
                else
                {
                    results = fn_main(sub_fn_name, content, param);
                }

                foreach (string item in results)
                {
                    string fe_name
                        = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_name>).*?(?=</se_name>)");
                    string fe_id = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_id>).*?(?=</se_id>)");
                    string fe_datetime =
                        Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_datetime>).*?(?=</se_datetime>)");
                    string fe_index_str =
                        Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_index>).*?(?=</se_index>)");
                    int fe_index = -1;
                    // As in pyGet, a failed parse leaves 0 rather than -1, so a record without
                    // se_index or se_count gets 0 for both.
                    int.TryParse(fe_index_str, out fe_index);
                    string fe_description = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_description>).*?(?=</se_description>)");
                    string fe_category = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_category>).*?(?=</se_category>)");
                    string fe_url = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_url>).*?(?=</se_url>)");
                    string fe_preview = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_preview>).*?(?=</se_preview>)");
                    string fe_count_str = Obremex.CommonLib.Util.RegexHelper.MatchOnceMultiLine(item, "(?<=<se_count>).*?(?=</se_count>)");
                    int fe_count = -1;
                    int.TryParse(fe_count_str, out fe_count);
                    var dt = DateTime.Now;

                    SetEntity se = new SetEntity();
                    se.Description = fe_description;
                    se.Category = fe_category;
                    se.Index = fe_index;
                    se.Name = fe_name;
                    se.Time = fe_datetime;
                    se.Url = fe_url;
                    se.PrivewUrl = fe_preview;
                    se.Count = fe_count;
                    list.Add(se);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, not the source. Sets parsed before the failure
                // are still returned.
                Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message, true);
            }

            return list;
        }
    }
}
