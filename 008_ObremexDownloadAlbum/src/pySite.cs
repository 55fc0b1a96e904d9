/*
 * Runs a small tag-based action language whose scripts come from the current template's Python
 * code. do_run asks the template's sys module for a list of action strings, and do_action
 * dispatches each one by its action tag to sleeps, requests, Python calls, copies, loops or case
 * branches; loops and cases call back into these same handlers. Every handler reads and writes the
 * shared htResult table, so values fetched or computed by one action become inputs to later ones.
 * detach_tasks clears that table and runs task_actions from the start URL, and detach_items then
 * runs item_actions for one set on top of what the task stage left.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using Uri = Obremex.CommonLib.Net.Uri;


namespace Obremex.Download.Album
{
    /*
     * 模板脚本基础执行模块
     * 基于python规则，但已经解析完成之后的函数才可以调用
     */
    public class pySite : Site
    {
        /// <summary>
        /// Variable table shared by every action handler: script tags name keys here, values are
        /// mostly strings from requests and script calls, plus the site object, the current set and
        /// start_url.
        /// </summary>
        private Hashtable htResult = new Hashtable();
        public pySite()
            : base()
        {

        }

        /// <summary>
        /// Returns the text between the first opening tag named flag and the nearest following
        /// closing tag of the same name, for example "&lt;url&gt;list_url&lt;/url&gt;" with flag
        /// "url" gives "list_url". Because the match is lazy, a tag nested inside another tag of
        /// the same name ends the outer match early.
        /// </summary>
        private string matchonce(string content, string flag)
        {
            string patten = string.Format("(?<=<{0}>).*?(?=</{0}>)", flag);
            return RegexHelper.MatchOnceSingleLine(content, patten);
        }

        /// <summary>
        /// Turns a parameter name from a script into an argument. A comma-separated name such as
        /// "a,b" yields a list of raw table values with null for any missing key, so only a is set
        /// gives [valueOfA, null]. A single name is first checked against the reserved names
        /// set_url, site and set, and otherwise yields the table value converted to string, or
        /// null.
        /// </summary>
        private object get_param_value(string param, Set set)
        {
            object result = null;
            //var参数，则获取内容
            if (param.Contains(","))
            {
                List<object> myarr = new List<object>();
                string[] myparams = param.Split(',');
                foreach (string p in myparams)
                {
                    if (!htResult.Contains(p))
                    {
                        myarr.Add(null);
                        continue;
                    }
                    myarr.Add(htResult[p]);
                }
                result = myarr;
            }
            else
            {
                switch (param)
                {
                    case "set_url":
                        if (set != null)
                        {
                            result = set.Url;
                        }
                        break;
                    case "site":
                        result = this;
                        break;
                    case "set":
                        result = set;
                        break;
                    default:
                        if (htResult.Contains(param))
                        {
                            object temp = htResult[param];
                            if (temp != null) result = temp.ToString();
                        }
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Calls one Python function of the template, passing param1 as a string (empty when it
        /// resolves to null) and param2 as the resolved object, then routes the result by the type
        /// tag. Always returns null; results leave only through the table, the site name, the set
        /// name or the set lists.
        /// </summary>
        private object do_script(string script, Set set = null)
        {
            string scope = matchonce(script, "scope");
            string func = matchonce(script, "function");
            string result_type = matchonce(script, "type");
            string result_key = matchonce(script, "result_key");
            string param1 = matchonce(script, "param1");
            string param2 = matchonce(script, "param2");
            object p1 = get_param_value(param1, set);
            object p2 = get_param_value(param2, set);
            string argsp1 = p1 == null ? "" : p1.ToString();
            switch (result_type)
            {
                // Only "string" results are stripped of HTML and control characters; "data"
                // results are kept verbatim.
                case "string":
                case "data":
                    string result = CurrentTemplate.pyGet<string>(scope, func, argsp1, p2);
                    if (!string.IsNullOrEmpty(result))
                    {
                        if (result_type == "string")
                        {
                            result = HtmlHelper.removeHtmlCode(result);
                            result = StringHelper.removeControlChar(result);
                        }

                        //调试模式，记录日志
                        if (Global.IsDebugMode) Global.logs.AddDebug(string.Format("执行函数{0}，返回值{1}", func, result));
                    }
                    // The reserved keys sitename and setname apply the trimmed result directly and
                    // do not store it in the table; any other non-empty key stores the result,
                    // including null.
                    switch (result_key)
                    {
                        case "sitename":
                            if (result != null) Name = result.Trim();
                            break;
                        case "setname":
                            if (set != null && result != null) set.GenerateName(result.Trim());
                            break;
                        default:
                            if (!string.IsNullOrEmpty(result_key))
                            {
                                htResult[result_key] = result;
                            }
                            // A function named sitename also sets the site name untrimmed,
                            // whatever the result key is.
                            switch (func)
                            {
                                case "sitename":
                                    Name = result;
                                    break;
                            }
                            break;
                    }
                    break;
                case "py_sets":
                    // Sets are detached here, but the returned list is not added to either set
                    // list.
                    py_detach_sets(scope, func, argsp1, p2);
                    break;
                case "sets":
                    var list = py_detach_sets(scope, func, argsp1, p2);
                    string user_select = matchonce(script, "user_select");
                    // Sets go to the preview list only when the user is asked and more than one
                    // set would be offered in total. For example, with one new set and an empty
                    // preview list, 1 > 1 is false, so the set goes straight to SelectedSets.
                    if (user_select == "yes" && list.Count + PreviewSets.Count > 1)
                    {
                        PreviewSets.AddRange(list);
                    }
                    else
                    {
                        SelectedSets.AddRange(list);
                    }
                    break;
                case "items":
                    py_detach_files(set, scope, func, argsp1, p2);
                    break;
                default:
                    CurrentTemplate.pyGet<object>(scope, func, argsp1, p2);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Fetches one page and stores its body under result_key. Returns false only when a login
        /// fails; a URL that resolves to empty skips the request and still counts as success.
        /// </summary>
        private bool do_request(string script, Set set = null)
        {
            string url = matchonce(script, "url");
            string rurl = "";
            // set_url reads the set's URL directly, so a set is required here; a table entry with
            // the same name as the url tag then takes precedence.
            if (url == "set_url")
            {
                rurl = set.Url;
            }
            if (htResult.Contains(url))
            {
                rurl = htResult[url].ToString();
            }
            if (string.IsNullOrEmpty(rurl)) return true;

            //请求参数
            string parameter = matchonce(script, "params");
            string login = matchonce(parameter, "dologin");
            if (!string.IsNullOrEmpty(login))
            {
                // The domain comes from inside the dologin block, or failing that from the request
                // URL, while cookie_flag, tip and jskey are read from the outer params block.
                string mydomain = matchonce(login, "domain");
                if (string.IsNullOrEmpty(mydomain))
                {
                    mydomain = Uri.getDomain(rurl);
                }
                string cookie_flag = matchonce(parameter, "cookie_flag");
                string tip = matchonce(parameter, "tip");
                string jskey = matchonce(parameter, "jskey");
                // The https choice follows the site's start URL, not the URL being requested.
                bool usehttps = StartUrl.ToLower().StartsWith("https://");
                if (!DoLogin(mydomain, cookie_flag, tip, usehttps, jskey))
                {
                    return false;
                }
                // The cookie string is published so that later script calls can pass it on as a
                // parameter.
                htResult["cookie_string"] = cc.CookieString;
            }

            string refer = matchonce(parameter, "refer");
            if (!string.IsNullOrEmpty(refer))
            {
                // The refer value names a table variable when one exists; otherwise it is used
                // literally. Refer is not reset here when no refer tag is given.
                if (htResult.Contains(refer))
                {
                    webRequest.Refer = htResult[refer].ToString();
                }
                else
                {
                    webRequest.Refer = refer;
                }
            }

            //请求过程
            string encoding = matchonce(parameter, "encoding");
            if (string.IsNullOrEmpty(encoding)) encoding = "utf-8";
            string verb = matchonce(parameter, "verb");
            string data = "";
            webRequest.IsAllowAutoRedirect = true;
            Global.logs.AddDebug(rurl);
            // Only the exact lowercase verbs get and post send a request; any other verb leaves
            // data empty, and that empty string is still stored under result_key. Posts send an
            // empty body.
            if (verb == "get")
            {
                data = webRequest.getStringData(rurl, cc, encoding);
            }
            else if (verb == "post")
            {
                data = webRequest.PostData(rurl, "", cc, encoding);
            }
            string result_key = matchonce(script, "result_key");
            if (!string.IsNullOrEmpty(result_key))
            {
                htResult[result_key] = data;
            }
            return true;
        }

        /// <summary>
        /// Runs all item actions, then starts again; it ends only on a failed check, a failed
        /// request, or a stop from the gather manager. Each round waits here while paused.
        /// </summary>
        private bool do_loop(string script, Set set = null)
        {
            while (true)
            {
                if (!Obremex.Download.Engine.GatherManager.Instance.EnableRun) return true;
                Obremex.Download.Engine.GatherManager.Instance.RunPause();
                // The item list is matched again from the same script on every round.
                System.Text.RegularExpressions.MatchCollection loop = RegexHelper.Match(script, "<item>.*?</item>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                foreach (System.Text.RegularExpressions.Match m in loop)
                {
                    string action_script = m.Value;
                    string action = matchonce(action_script, "action");
                    switch (action)
                    {
                        case "sleep":
                            string delay1 = matchonce(action_script, "delay");
                            Delay(DelayType.PAGERESULT_DELAY, int.Parse(delay1));
                            break;
                        case "increment":
                            string key = matchonce(action_script, "name");
                            // A missing counter is seeded from start and then incremented on the
                            // same pass, so start 1 with step 1 yields "2" on the first round.
                            // Values are stored as strings and parsed back each time, so a
                            // non-numeric start or step throws.
                            if (!htResult.Contains(key))
                            {
                                //生成一个初始值
                                string init_value = matchonce(action_script, "start");
                                htResult[key] = init_value;
                            }
                            string step = matchonce(action_script, "step");
                            int step_num = int.Parse(step);
                            htResult[key] = (int.Parse(htResult[key].ToString()) + step_num).ToString();
                            break;
                        case "script":
                            object o = do_script(action_script, set);
                            break;
                        case "request":
                            if (!do_request(action_script, set)) return false;
                            break;
                        case "check":
                            string exist = matchonce(action_script, "exist");
                            string v = "";
                            // The check ends the loop successfully when the named variable is
                            // absent or empty, typically after a request or script produced
                            // nothing more.
                            if (htResult.Contains(exist))
                            {
                                v = htResult[exist].ToString();
                            }
                            if (string.IsNullOrEmpty(v))
                            {
                                //如果不存在，停止loop
                                Global.logs.AddDebug("终止：" + action_script);
                                return true;
                            }
                            break;
                        case "copy":
                            string mykey = matchonce(action_script, "in");
                            string newKey = matchonce(action_script, "out");
                            // Copying a missing key stores null under the new key, because the
                            // Hashtable indexer returns null for absent keys.
                            htResult[newKey] = htResult[mykey];
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Picks a branch by the value of a variable: set_type reads the set's type, otherwise the
        /// table is used. The value itself is the tag name of the branch, so a type "album" runs
        /// the case_item entries inside the album tag. Returns false without running anything when
        /// the value is empty.
        /// </summary>
        private bool do_case(string script, Set set = null)
        {
            //分支判断的变量
            string var = matchonce(script, "var");
            string var_value = "";
            switch (var)
            {
                case "set_type":
                    var_value = set.Type;
                    break;
                default:
                    if (htResult.Contains(var))
                    {
                        var_value = htResult[var].ToString();
                    }
                    break;
            }
            if (string.IsNullOrEmpty(var_value)) return false;
            string case_script = matchonce(script, var_value);
            System.Text.RegularExpressions.MatchCollection cases = RegexHelper.Match(case_script, "<case_item>.*?</case_item>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            foreach (System.Text.RegularExpressions.Match m in cases)
            {
                string action_script = m.Value;
                // Each branch action's result is ignored, so a failed login inside a case does not
                // stop the remaining case items.
                do_action(action_script, set);
            }
            return true;
        }

        /// <summary>
        /// Dispatches one action by its action tag; unknown actions do nothing. Only a failed
        /// request returns false, and the results of nested loops and cases are discarded.
        /// </summary>
        private bool do_action(string script, Set set = null)
        {
            string action_type = matchonce(script, "action");
            switch (action_type)
            {
                case "sleep":
                    string delay1 = matchonce(script, "delay");
                    Delay(DelayType.PAGERESULT_DELAY, int.Parse(delay1));
                    break;
                case "request":
                    if (!do_request(script, set)) return false;
                    break;
                case "script":
                    object o = do_script(script, set);
                    break;
                case "copy":
                    string mykey = matchonce(script, "in");
                    string newKey = matchonce(script, "out");
                    htResult[newKey] = htResult[mykey];
                    break;
                case "loop":
                    // The loop and case bodies are read from the loop or case tag inside this
                    // action.
                    string loop = matchonce(script, "loop");
                    do_loop(loop, set);
                    break;
                case "case":
                    string mycase = matchonce(script, "case");
                    do_case(mycase, set);
                    break;
            }
            return true;
        }

        private bool do_run(string cmd, string url, Set set = null)
        {
            // The template's sys module maps a command name and URL to the list of action scripts
            // to run. The method returns true once all of them have run, without consulting their
            // individual results.
            List<string> actions = CurrentTemplate.pyGet<List<string>>("sys", cmd, url, null);
            foreach (string action in actions)
            {
                do_action(action, set);
            }
            return true;
        }

        public override string check_input(string args)
        {

            // When the template defines no sys.check_input, any non-empty input is accepted but
            // UserArgs is not set.
            if (string.IsNullOrEmpty(args)) return "empty";

            if (CurrentTemplate.pyMethodExist("sys", "check_input"))
            {
                if (CurrentTemplate.pyGet<bool>("sys", "check_input", args, null))
                {
                    UserArgs = args;
                    return "ok";
                }
                else
                {
                    return "error";
                }
            }
            else
            {
                return "ok";
            }


        }

        public override bool detach_tasks()
        {
            //初始化公用的参数
            htResult.Clear();
            htResult["start_url"] = StartUrl;
            htResult["site"] = this;

            //请求
            return do_run("task_actions", StartUrl);
        }

        public override void detach_items(Set set)
        {
            if (!Obremex.Download.Engine.GatherManager.Instance.EnableRun) return;
            Obremex.Download.Engine.GatherManager.Instance.RunPause();
            //初始化公用的参数
            htResult["set"] = set;
            set.GenerateName(set.Name);
            //request
            do_run("item_actions", set.Url, set);
        }

        public override bool browser_callback(string url, byte[] data)
        {
            // A stop request returns false before the template's basic.browser_callback is
            // reached; otherwise the call waits while paused.
            if (!Obremex.Download.Engine.GatherManager.Instance.EnableRun) return false;
            Obremex.Download.Engine.GatherManager.Instance.RunPause();
            return CurrentTemplate.pyGet<bool>("basic", "browser_callback", url, data);
        }

        public void clear_cookie(string url, string k)
        {
            // Polls every 100 ms, with no time limit, until the named cookie for the URL reads
            // empty, and only then clears the manager's own cookie store.
            Cookie.ClearIECookie();
            while (true)
            {
                System.Threading.Thread.Sleep(100);
                var cookie = Cookie.GetIECookie(url, k);
                if (string.IsNullOrEmpty(cookie))
                {
                    break;
                }
            }
            base.GatherManager.cookieManager.Clear();
        }
    }
}
