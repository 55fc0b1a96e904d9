/*
 * Loads C# modules that are served as JSON by the cloud service, compiles them in memory and calls
 * their methods by name through reflection. Run resets the error state and passes the call to run,
 * which gets a module instance from LoadScript and invokes the named method on it. LoadScript
 * checks the in-memory cache htScript first, then a version-named file under the application's
 * Scripts folder, and only then downloads the code through CloudManager. Instances are cached per
 * module key under lock_script until ClearCache empties the cache.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Web;
using System.Reflection;

using Obremex.CommonLib.Util;

using Newtonsoft.Json;
using Obremex.Framework.Model;

namespace Obremex.Framework.Cloud
{
    public  class CSharpManager
    {
        /// <summary>
        /// Status of the most recent LoadScript. Callers can read it through _errorCode to tell a
        /// version refusal apart from other null results.
        /// </summary>
        public enum ErrorCode
        { 
            /// <summary>
            /// 正常
            /// </summary>
            None,
            /// <summary>
            /// 客户端版本过低
            /// </summary>
            LowVersion
        }

        //静态变量用来保存类的唯一实例
        protected static CSharpManager _Instance;

        /// <summary>
        /// 获取实例，同时兼顾了延迟加载,只有当类实例被引用时才创建对象。
        /// </summary>
        public static CSharpManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new CSharpManager();
                }
                return _Instance;
            }
        }


        /// <summary>
        /// Holds LowVersion only when LoadScript refused a module; Run sets it back to None at the
        /// start of each call, so it describes the latest call only.
        /// </summary>
        public CSharpManager.ErrorCode _errorCode = CSharpManager.ErrorCode.None;

        /// <summary>
        /// 加载脚本到内存中
        /// </summary>
        /// <param name="moduleKey">请求脚本的编码</param>
        /// <returns></returns>
        public object LoadScript(string moduleKey)
        {
            #region 从内存读取已经加载到内存中的脚本
            // A cache hit returns at once, without asking the server for a version. A module that
            // is already compiled is therefore never refreshed until ClearCache runs.
            lock (lock_script)
            {
                if (htScript.Contains(moduleKey))
                {
                    return htScript[moduleKey];
                }
            }
            #endregion

            object module = null;

            string sendData = string.Format("moduleKey={0}", moduleKey);
            string result = "";

            // The server's current version for this module becomes part of the local file name. A
            // new server version misses the old file and causes a fresh download.
            string clientVersion = CloudManager.Instance.WSPostData("ModuleScript", "GetVersion", sendData, "");

            // For example, with key "Order" and version "3", the path is
            // {appPath}\Scripts\Order_3.
            var sourceCodeFile = string.Format("{0}\\Scripts\\{1}_{2}",Obremex.CommonLib.App.Global.getAppPath(),moduleKey,clientVersion);

            if (File.Exists(sourceCodeFile))
            { 
                result = Obremex.CommonLib.IO.File.readEntireFileContent(sourceCodeFile, Encoding.UTF8);
            }
            else
            {
                // A downloaded script has its debug_begin…debug_end blocks removed outside debug
                // mode. The stripped text is what gets saved locally later, while text read from
                // an existing file is used exactly as stored.
                result = CloudManager.Instance.WSPostData("ModuleScript", "GetScriptCode", sendData, "");
                #region 如果不是调试模式，则移除debug段脚本代码
                if (!Obremex.CommonLib.App.Global.IsDebugMode)
                {
                    result = RegexHelper.Replace(result, "//debug_begin.*?//debug_end", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
                #endregion
            }
            // An empty result, such as from an unreachable host, skips all work and returns null.
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    var moduleModel = JsonConvert.DeserializeObject<ModuleScript>(result);
                    if (moduleModel != null)
                    {
                        // Minimum-version check: the module is refused, logged and null is
                        // returned before anything is stored or compiled.
                        if (Obremex.CommonLib.App.Global.verify_version(moduleModel.MinAppVersion) == false)
                        {
                            this._errorCode = ErrorCode.LowVersion;
                            Obremex.CommonLib.App.Global.logs.AddDebug(string.Format("{0}:LowVersion", moduleModel.ModuleKey), true);
                            return null;
                        }

                        // IsLocalStore equal to 1 keeps the JSON on disk for the next load. Any
                        // other value deletes a stored copy, so that version is fetched again
                        // every time.
                        if (moduleModel.IsLocalStore == 1)
                        {
                            // A result of 10 characters or fewer is never written to disk.
                            if (!string.IsNullOrEmpty(result) && result.Length > 10)
                            {
                                Obremex.CommonLib.IO.Path.createFolder(Obremex.CommonLib.IO.Path.getFolder(sourceCodeFile));
                                Obremex.CommonLib.IO.File.WriteFileContent(sourceCodeFile, result, Encoding.UTF8, false);
                            }
                        }
                        else
                        {
                            //删除并不需要的文件
                            var exists= File.Exists(sourceCodeFile);
                            if (exists)
                            {
                                File.Delete(sourceCodeFile); 
                            }
                        }

                        #region 动态新建类
                        {
                            //CSharpCodeProvider 是一个允许你通过代码模型化的方式对C#源代码进行编译。
                            Microsoft.CSharp.CSharpCodeProvider csharpCodeProvider = new Microsoft.CSharp.CSharpCodeProvider();
                            //编译参数
                            System.CodeDom.Compiler.CompilerParameters cp = new System.CodeDom.Compiler.CompilerParameters();
                            #region 引用域

                            //Assembly.GetEntryAssembly()方法主要用来找到执行.exe 文件的名称
                            cp.ReferencedAssemblies.Add(Assembly.GetEntryAssembly().Location);

                            // Each assembly referenced by the entry executable is loaded and added
                            // as a reference, so the script can use the same types as the host
                            // program.
                            var assemblyes = Assembly.GetEntryAssembly().GetReferencedAssemblies();
                            foreach (var asn in assemblyes)
                            {
                                var subAssembly = Assembly.Load(asn);
                                cp.ReferencedAssemblies.Add(subAssembly.Location);
                            }
                            #endregion
                            cp.GenerateExecutable = false;
                            // The assembly is built in memory as a library, with no file written
                            // for it.
                            cp.GenerateInMemory = true;
                            //编译的结果
                            System.CodeDom.Compiler.CompilerResults cr = csharpCodeProvider.CompileAssemblyFromSource(cp, new string[] { moduleModel.SourceCode });
                            // A failed compile is only logged. module stays null and nothing is
                            // cached.
                            if (cr.Errors.HasErrors)
                            {
                                foreach (System.CodeDom.Compiler.CompilerError err in cr.Errors)
                                {
                                    var msg = string.Format("{0}:{1}", err.Line, err.ErrorText);
                                    Obremex.CommonLib.App.Global.logs.AddDebug(err.ErrorText, true);
                                }
                            }
                            else
                            {
                                // The type name is taken from the source text. The namespace is
                                // the rest of the line after the first "namespace", and the class
                                // is the word after the first "class" up to the next whitespace.
                                // For example, "namespace A.B" with "public class Foo : Bar" gives
                                // "A.B.Foo".
                                string namespace1 = RegexHelper.MatchOnceMultiLine(moduleModel.SourceCode, "(?<=namespace\\s+).*");
                                string className = RegexHelper.MatchOnceMultiLine(moduleModel.SourceCode, "(?<=class\\s+).*?(?=\\s+)");
                                // CreateInstance uses the parameterless constructor. It gives null
                                // if no type has that name, and such a null is neither cached nor
                                // flagged with an error code.
                                module = cr.CompiledAssembly.CreateInstance(namespace1 + "." + className);
                                if (module != null)
                                {
                                    lock (lock_script)
                                    {
                                        // Another caller may have stored this key meanwhile, and
                                        // Hashtable.Add would throw on a duplicate key, so an
                                        // existing entry is overwritten.
                                        if (htScript.ContainsKey(moduleKey))
                                        {
                                            htScript[moduleKey] = module;
                                        }
                                        else
                                        {
                                            htScript.Add(moduleKey, module);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    Obremex.CommonLib.App.Global.logs.AddDebug(ex.Message,true);
                }
            }
            // Null here means a compile error, a missing type, a caught exception or an empty
            // download.
            return module;
        }

        /// <summary>
        /// Guards every read and write of htScript, both in LoadScript and in ClearCache.
        /// </summary>
        private object lock_script = new object();

        /// <summary>
        /// 已经加载到内存的C#脚本集合
        /// </summary>
        public Hashtable htScript = new Hashtable();

        /// <summary>
        /// Empties the cache, so the next LoadScript for any key asks the server and compiles
        /// again.
        /// </summary>
        public void ClearCache()
        {
            lock (lock_script)
            {
                htScript.Clear();
            }
        }


        /// <summary>
        /// 该方法需要指定所在模块的编码
        /// </summary>
        /// <param name="moduleKey">模块编码</param>
        /// <param name="methodName">方法名</param>
        /// <param name="parameters">参数序列</param>
        /// <returns>输出值</returns>
        private object run(string moduleKey, string methodName, object[] parameters)
        {
            object obj = null;
            try
            {
                object module = LoadScript(moduleKey);

                if (module == null)
                {
                    Obremex.CommonLib.App.Global.logs.AddDebug("实例化" + moduleKey + "失败", true);
                    return obj;
                }

                // GetMethod looks up public methods by name only. Overloads of that name make it
                // throw, and that exception is caught and logged below.
                MethodInfo mi = module.GetType().GetMethod(methodName);

                if (mi == null)
                {
                    Obremex.CommonLib.App.Global.logs.AddDebug(string.Format("Method:{0}不存在", methodName), true);
                    return obj;
                }
                // A void method returns null here, and an exception thrown inside the script is
                // caught below. Null is therefore also the result of every failure.
                obj = mi.Invoke(module, parameters);
            }
            catch (Exception ex)
            {
                var msg = string.Format("{0}:{1}:{2}", moduleKey, methodName, ex.Message);

                Obremex.CommonLib.App.Global.logs.AddDebug(msg, true);
            }
            return obj;
        }

        public object Run(string moduleKey, string methodName, params object[] ps)
        {
            // The error code is cleared first, so a LowVersion left from an earlier call is not
            // reported for this one.
            this._errorCode = ErrorCode.None;
            object[] parameters = null;
            if (ps != null)
            {
                parameters = new object[ps.Length];
                for (var i = 0; i < ps.Length; i++)
                {
                    parameters[i] = ps[i];
                }
            }
            return run(moduleKey, methodName, ps);
        }

    }
}
