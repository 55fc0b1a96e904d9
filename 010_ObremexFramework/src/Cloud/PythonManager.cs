/*
 * Loads Python modules delivered as JSON by the cloud service, compiles them with a shared
 * IronPython engine and calls named functions in them, converting the results into .NET
 * collections. LoadScript resolves a module key to a ScriptScope. It asks the service for the
 * current version, reads a local copy named after key and version if present and downloads the
 * code otherwise. It then checks the required app version, stores or removes the local copy,
 * executes the source once and caches the scope in htScript. Run<T> calls LoadScript, looks up the
 * function and converts its result for T. Errors are logged, and Run then returns an empty
 * collection or the default value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Scripting.Hosting;
using IronPython.Hosting;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Framework.Model;
using Obremex.CommonLib.IO;
using Newtonsoft.Json;

namespace Obremex.Framework.Cloud
{
    public class PythonManager
    {
    #region property
        /// <summary>
        /// Lazily created single instance through which MultiLanguage reaches the scripts.
        /// </summary>
        static public PythonManager Instance
        {
            get
            {
                if (_Instance == null) _Instance = new PythonManager();

                return _Instance; 
            }
        }
        protected static PythonManager _Instance = null;
        /// <summary>
        /// One engine shared by every instance; each module runs in its own scope.
        /// </summary>
        static private ScriptEngine _engine = Python.CreateEngine();
        /// <summary>
        /// Module key to executed ScriptScope, so a module is compiled at most once per process;
        /// failed loads are not cached and are retried on the next call.
        /// </summary>
        public  Hashtable htScript = new Hashtable();
        public enum ErrorCode
        {
            None = 0, 
            LowVersion = 1
        }
        /// <summary>
        /// Reset to None at the start of each Run; LowVersion tells callers that an empty result
        /// came from the version check rather than an error.
        /// </summary>
        public ErrorCode _errorCode = ErrorCode.None;
    #endregion

    #region method

        /// <summary>
        /// Returns null when nothing is cached and the text is empty, the JSON gives null, the
        /// version check fails or any step throws; the exception is only logged.
        /// </summary>
        public ScriptScope LoadScript(string moduleKey)
        {
            ScriptScope scope = null;

            if (htScript.Contains(moduleKey))
            {
                scope = htScript[moduleKey] as ScriptScope;
            }
            else
            {
                string req = string.Format("moduleKey={0}", moduleKey);
                string text = "";

                // Fetched on every cache miss, even when a local file exists, because the version
                // is part of the file name: key "abc.multilanguage.en" with version "3" maps to
                // Scripts\abc.multilanguage.en_3 under the app root.
                string ver = CloudManager.Instance.WSPostData("ModuleScript", "GetVersion", req, "");

                string targetFile = string.Format(@"{0}\Scripts\{1}_{2}", Global.getAppPath(AppType.Root), moduleKey, ver);

                // A file from an older version has a different name, so a version change forces a
                // fresh download.
                if (System.IO.File.Exists(targetFile))
                {
                    text = File.readEntireFileContent(targetFile, Encoding.UTF8);
                }
                else
                {
                    text = CloudManager.Instance.WSPostData("ModuleScript", "GetScriptCode", req, "");
                    // Outside debug mode, each #debug_begin to #debug_end block is removed from
                    // downloaded text; Singleline lets a block span lines, and the lazy match
                    // keeps separate blocks apart.
                    if (!Global.IsDebugMode)
                    {
                        text = RegexHelper.Replace(text, @"#debug_begin.*?#debug_end", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    }
                }

                if (!string.IsNullOrEmpty(text))
                {
                    try
                    {
                        var moduleScript = JsonConvert.DeserializeObject<ModuleScript>(text);
                        if (moduleScript != null)
                        {
                            if (!Global.verify_version(moduleScript.MinAppVersion))
                            {
                                _errorCode = ErrorCode.LowVersion;

                                return scope;
                            }

                            // IsLocalStore 1 keeps the JSON for later cache misses; any other
                            // value deletes an existing local copy so the code is fetched every
                            // time.
                            if (moduleScript.IsLocalStore == 1)
                            {
                                // Texts of 10 characters or fewer are not written.
                                if (!string.IsNullOrEmpty(text) && text.Length > 10)
                                {
                                    Path.createFolder(Path.getFolder(targetFile));
                                    File.WriteFileContent(targetFile, text, Encoding.UTF8, false);
                                }
                            }
                            else if (System.IO.File.Exists(targetFile))
                            {
                                System.IO.File.Delete(targetFile);
                            }

                            // Running the module body once defines its functions in the scope,
                            // which Run later reads with GetVariable.
                            var script = _engine.CreateScriptSourceFromString(moduleScript.SourceCode).Compile();
                            scope = _engine.CreateScope();
                            script.Execute(scope);

                            htScript.Add(moduleKey, scope);
                        }
                    }
                    catch(Exception ex)
                    {
                        Global.logs.AddDebug(ex.Message, true);
                    }   
                }
            }

            return scope;
        }

        /// <summary>
        /// Picks the call form by which arguments are null: no arguments, p1 only, or both. A null
        /// p1 alone therefore calls the function with no arguments at all.
        /// </summary>
        dynamic run(dynamic func, dynamic p1 = null, dynamic p2 = null)
        {
            dynamic result = null;

            if (p2 == null)
            {
                if (p1 == null)
                {
                    result = func();
                }
                else
                {
                    result = func(p1);
                }
            }
            else
            {
                result = func(p1, p2);
            }

            return result;
        }

        /// <summary>
        /// For List&lt;string&gt;, Hashtable and List&lt;Hashtable&gt; the caller gets a fresh
        /// empty collection when the engine or module is unavailable or the call throws; other
        /// types get default(T).
        /// </summary>
        public T Run<T>(string moduleKey, string fn_name, dynamic p1 = null, dynamic p2 = null)
        {    
            _errorCode = ErrorCode.None;

            dynamic result = default(T);

            Type type = typeof(T);
            
            if (type == typeof(List<string>))
            {
                result = new List<string>();
            }
            else if (type == typeof(Hashtable))
            {
                result = new Hashtable();
            }
            else if (type == typeof(List<Hashtable>))
            {
                result = new List<Hashtable>();
            }

            if(_engine == null)
                return result;

            try
            {
                var scope = LoadScript(moduleKey);
                if (scope == null)
                    return result;

                // For T of object the function runs only for its side effects and the result stays
                // null.
                if (type == typeof(System.Object))
                {
                    dynamic func = scope.GetVariable(fn_name);
                    run(func, p1, p2);
                }
                else if (type == typeof(List<string>))
                {
                    List<string> list = new List<string>();

                    dynamic func = scope.GetVariable(fn_name);
                    // The Python function must return a list of strings; any other element type
                    // throws and is logged.
                    IronPython.Runtime.PythonList ret = run(func, p1, p2);
                    foreach (string item in ret)
                    {
                        list.Add(item);
                    }

                    result = list;
                }
                else if (type == typeof(Hashtable))
                {
                    Hashtable map = new Hashtable();

                    dynamic func = scope.GetVariable(fn_name);
                    IronPython.Runtime.PythonDictionary ret = run(func, p1, p2);
                    // Keys and values are stringified, e.g. {1: 2.5} becomes "1" mapped to "2.5";
                    // a None value makes ToString throw, so the call is logged and the empty map
                    // is returned.
                    foreach (KeyValuePair<object, object> item in ret)
                    {
                        string key = item.Key.ToString();
                        string value = item.Value.ToString();
                        // Distinct Python keys can stringify alike, e.g. 1 and "1", and the one
                        // enumerated later wins.
                        if (map.Contains(key))
                        {
                            map[key] = value;
                        }
                        else
                        {
                            map.Add(key, value);
                        }
                    }

                    result = map;
                }
                else if (type == typeof(List<Hashtable>))
                {
                    List<Hashtable> list = new List<Hashtable>();

                    dynamic func = scope.GetVariable(fn_name);
                    IronPython.Runtime.PythonList rets = run(func, p1, p2);

                    // Each list element must be a dict; its entries are converted as in the
                    // Hashtable case.
                    foreach (IronPython.Runtime.PythonDictionary ret in rets)
                    {
                        Hashtable map = new Hashtable();

                        foreach (KeyValuePair<object, object> item in ret)
                        {
                            string key = item.Key.ToString();
                            string val = item.Value.ToString();
                            if (map.Contains(key))
                            {
                                map[key] = val;
                            }
                            else
                            {
                                map.Add(key, val);
                            }
                        }

                        list.Add(map);
                    }

                    result = list;
                }
                else
                {
                    // Other types get the raw dynamic result, converted to T at runtime on return.
                    dynamic func = scope.GetVariable(fn_name);
                    result = run(func, p1, p2);
                }
            }
            catch(Exception ex)
            {
                // Logged as module:function:message, e.g. "abc.multilanguage.en:defines:…"; result
                // keeps its initial empty or default value.
                string errmsg = string.Format("{0}:{1}:{2}", moduleKey, fn_name, ex.Message);

                Obremex.CommonLib.App.Global.logs.AddDebug(errmsg, true);
            }

            return result;
        }

    #endregion
    }
}
