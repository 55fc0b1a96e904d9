/*
 * Calls the product's HTTP web services. Each method builds a query URL against the selected host,
 * fetches the reply text through one shared PIWebRequest, and returns the raw status string or a
 * deserialized list. The lazily created singleton runs Init once: it reads the comma-separated
 * host list from config and probes it in CheckUsableLine to set the static currentHost, which all
 * later request methods use. The license methods send Global.MachineCode and the product code,
 * verify the reply with the RSA helpers and store the outcome in Global.license. Login records the
 * session token in Global.Token.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.CommonLib.Hardware;
using Obremex.CommonLib.Model;
using Obremex.CommonLib.Net;
using Obremex.CRM.Model;
using Obremex.SCM.Model;
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;

namespace Obremex.Framework.WebServiceCaller
{
    /// <summary>
    /// 用户相关的Web服务调用
    /// </summary>
    public class User
    {
        /// <summary>
        /// 可用的主机
        /// </summary>
        public List<string> listHost = new List<string>();

        /// <summary>
        /// 用于请求服务的WebRequest
        /// </summary>
        public PIWebRequest webRequest = new PIWebRequest();

        /// <summary>
        /// 单例
        /// </summary>
        protected static User _Instance = null;
        /// <summary>
        /// The instance is created on first access, and Init runs right after construction. Init's
        /// result is ignored, so the instance is returned even when no host answered. In that case
        /// currentHost is the first configured host, or stays "" if none are configured.
        /// </summary>
        public static User Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new User();
                    _Instance.Init();
                }

                return _Instance;
            }
        }
        /// <summary>
        /// 全局变量：当前主机
        /// </summary>
        static public string currentHost = "";

        /// <summary>
        /// 优先启用IE代理<br/>
        /// 由于需要直接从浏览器访问web资源，不能使用默认的网络代理设置<br/>
        /// 因此需要将代理设置为使用IE代理（浏览器自动调用的代理）
        /// </summary>
        public void EnableIEProxy()
        {
            // This changes the shared webRequest, so the IE proxy applies to every later request
            // made through this instance. The host probes in Init have already run by the time any
            // caller can reach this method.
            webRequest.ProxyType = ProxyType.IE;
        }

        /// <summary>
        /// 初始化（进程初始化调用1次）
        /// </summary>
        public bool Init()
        {
            //服务主机来自 config.xml 的 WebServiceHosts（逗号分隔，如 host1,host2:8080）
            listHost.AddRange(Global.config.getValue("WebServiceHosts").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

            // The split drops empty entries, so a value such as "a,,b:8080" gives two hosts, a and
            // b:8080. A second call to Init would append the list to listHost again. The result
            // only says whether some host answered.
            if (!CheckUsableLine())
                return false;

            return true;
        }

        /// <summary>
        /// 测试某一主机
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public bool test(string host)
        {
            // A host counts as up only when the body is exactly "ok". Any other text, such as an
            // error page, counts as down.
            string url = string.Format("http://{0}/webservice/test.ashx", host);
            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            if (ret == "ok")
                return true;

            return false;
        }

        /// <summary>
        /// 查找可用线路
        /// </summary>
        public bool CheckUsableLine()
        {
            // Hosts are tried in config order, and the first one that answers ends the loop. For a
            // host that does not answer, ProxyExceptDomain is written to config and the same host
            // is tried once more. A success on that second try sets currentHost, but the loop goes
            // on to later hosts, and any of them that answers replaces it.
            foreach (string host in listHost)
            {
                if (test(host))
                {
                    currentHost = host;
                    Global.OfficalSiteIsOK = true;
                    break;
                }

                Global.config.setValue("ProxyExceptDomain", "service.example,service-mirror.example", false);

                if (test(host))
                {
                    currentHost = host;
                    Global.OfficalSiteIsOK = true;
                }
            }

            // When OfficalSiteIsOK is false, the first configured host still becomes current so
            // later calls have a target. With an empty list, currentHost keeps whatever value it
            // had.
            if (!Global.OfficalSiteIsOK && listHost.Count > 0)
                currentHost = listHost[0];

            return Global.OfficalSiteIsOK;
        }

        #region 用户相关

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public string Reg(string loginName, string pwd, bool isOEM)
        {
            // Only the password is URL-encoded. sm is "0" for OEM and "1" otherwise. The server
            // reply is returned unchanged whether or not it is "ok".
            string url = string.Format("http://{0}/webservice/reg.ashx?n={1}&p={2}&sm={3}", currentHost, loginName, HttpUtility.UrlEncode(pwd),isOEM?"0":"1");

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            if (ret == "ok")
                return "ok";

            return ret;
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="pwdmd5"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public string Login(string loginName, string pwdmd5, string productCode)
        {
            Dictionary retValue = new Dictionary();

            // Along with the credentials, the request sends the current Global.Token and d=1 or
            // d=0 depending on SoftDog.YT.isExist(). The pwdmd5 value is inserted without URL
            // encoding.
            string url = string.Format("http://{0}/webservice/login.ashx?n={1}&p={2}&c={3}&t={4}&f={5}&d={6}",
                currentHost, loginName, pwdmd5, productCode,
                Global.Token, Global.ClientFlag, SoftDog.YT.isExist() ? "1" : "0"
                );

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            // An empty reply is reported as "-1", the same code listed as error in the switch
            // below.
            if (string.IsNullOrEmpty(ret))
                return "-1";

            // 36 characters is the length of a GUID in its hyphenated text form: 8-4-4-4-12 hex
            // digits plus four hyphens. Only in that case are the credentials saved to config and
            // the reply kept as the session token.
            if (ret.Length == 36) //只有成功的时候才是GUID，其它的都是状态码，是数字
            {
                Global.LoginName = loginName;
                Global.Password = pwdmd5;
                Global.config.save(true);

                Global.Token = ret;
            }
            else
            {
                switch (ret)
                {
                    // Status 0 saves the credentials but leaves Global.Token unchanged. Every
                    // other code changes nothing here and is returned for the caller to interpret.
                    case "0": //silent

                        //至少用户名密码是验证过的，在获取其它信息失败的情况下也先保存用户名密码供客户端具有下次自动登录的能力
                        Global.LoginName = loginName;
                        Global.Password = pwdmd5;
                        Global.config.save(true);

                        break;

                    case "1": //ok
                    case "2": //noToken
                    case "3": //freeLogin
                    case "-1": //error
                    default:
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 登出
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public string Logout(string token)
        {
            // The token is sent unencoded and the reply is returned without checking. Global.Token
            // is not cleared by this method.
            string url = string.Format("http://{0}/webservice/logout.ashx?t={1}", currentHost, token);

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            return ret;
        }

        /// <summary>
        /// 获取许可证列表
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="pwdmd5"></param>
        /// <returns></returns>
        public List<CRMLicense> GetLicense(string loginName, string pwdmd5)
        {
            List<CRMLicense> value = new List<CRMLicense>();

            // The product code is taken from Global.ProductCode, not from a parameter.
            string url = string.Format("http://{0}/webservice/getlicense.ashx?n={1}&p={2}&c={3}", currentHost, loginName, pwdmd5, Global.ProductCode);

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            // An empty reply gives an empty list. Any other text is parsed as a JSON array of
            // CRMLicense; if it is not valid JSON, DeserializeObject throws and nothing here
            // catches it.
            if (string.IsNullOrEmpty(ret))
                return value;

            value = JsonConvert.DeserializeObject<List<CRMLicense>>(ret);

            return value;
        }

        /// <summary>
        /// 检索并更新注册码
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="pwdmd5"></param>
        /// <param name="productCode"></param>
        /// <param name="orgMCType"></param>
        /// <param name="orgMCCode"></param>
        /// <param name="machineCode"></param>
        /// <param name="version"></param>
        /// <param name="serialNumber">加密锁硬件序列号</param>
        /// <returns></returns>
        public string GetLicenseCode(string loginName, string pwdmd5, string productCode,
            string orgMCType, string orgMCCode,
            string machineCode, string version = "", string serialNumber = "")
        {
            // Only orgMCCode is URL-encoded. All the other values go into the query as they are.
            orgMCCode = HttpUtility.UrlEncode(orgMCCode);
            string url = string.Format("http://{0}/webservice/bind.ashx?n={1}&p={2}&c={3}&ot={4}&oc={5}&m={6}&v={7}&s={8}",
                currentHost, loginName, pwdmd5, productCode,
                orgMCType, orgMCCode, machineCode, version, serialNumber);

            webRequest.IsAllowAutoRedirect = true;

            // In debug mode the URL is logged with the password masked. The "&p=<pwdmd5>&" segment
            // is replaced, and that match works because c always follows p in this format string.
            if (Global.IsDebugMode)
                Log.OutputInfo(url.Replace("&p=" + pwdmd5 + "&", "&p=***&"));

            string ret = webRequest.getStringData(url, null, "utf-8");

            // The raw reply is logged in debug mode as well, so a license string returned by the
            // server appears in the log.
            if (Global.IsDebugMode)
                Log.OutputInfo(ret);

            return ret;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="pwdmd5"></param>
        /// <param name="new_password"></param>
        /// <param name="is_send_mail"></param>
        /// <returns></returns>
        public string ModifyPassword(string loginName, string pwdmd5, string new_password, bool is_send_mail)
        {
            // Only the new password is URL-encoded. ism is "1" when is_send_mail is true and "0"
            // otherwise.
            string url = string.Format("http://{0}/webservice/modifypassword.ashx?n={1}&p={2}&np={3}&ism={4}", currentHost, loginName, pwdmd5, HttpUtility.UrlEncode(new_password), is_send_mail ? "1" : "0");

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            return ret;
        }

        /// <summary>
        /// 向授权服务器申请一个许可证，从返回的字符串中获取<br/>
        /// 需要指定产品代码和许可条件
        /// </summary>
        /// <param name="ProductCode">产品代码</param>
        /// <returns>true注册成功，false失败</returns>
        public bool UpdateLicenseCode(string ProductCode, string version = "", string serialNumber = "")
        {
            // This only turns RequestLicenseCode's result into a bool and adds user feedback.
            // RequestLicenseCode has already saved or blanked the stored license code.
            string ret = RequestLicenseCode(ProductCode, version, serialNumber);

            bool rOK = false;
            // Only bind_overflow shows a message box, and only version_not_match sets Global.Tip.
            // no_lic, error text and replies that failed verification all return false silently.
            switch (ret)
            {
                case "success":
                    rOK = true; //注册成功
                    break;

                case "bind_overflow":
                    rOK = false; //注册失败
                    System.Windows.Forms.MessageBox.Show("绑定电脑数量超限，请登录后台升级");
                    break;

                case "version_not_match":
                    rOK = false;
                    Global.Tip = "软件版本不匹配，请确认授权，下载并安装对应的软件产品及版本";
                    break;

                case "no_lic":
                    rOK = false; //注册失败
                    break;

                default: //error 返回消息
                    rOK = false; //注册失败
                    break;
            }

            return rOK;
        }

        /// <summary>
        /// 请求注册码
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <param name="version"></param>
        /// <param name="serialNumber"></param>
        /// <returns>服务器返回</returns>
        public string RequestLicenseCode(string ProductCode, string version = "", string serialNumber = "")
        {
            // Uses the saved Global credentials, the machine-code entity's type and code, and
            // Global.MachineCode. The reply is either a license string to verify or a status word.
            string ret = Instance.GetLicenseCode(Global.LoginName, Global.Password, ProductCode,
                MachineCode.Entity.Type, MachineCode.Entity.Code, Global.MachineCode, version, serialNumber);

            bool rOK = false;
            if (!string.IsNullOrEmpty(ret))
            {
                // bind_overflow is returned unchanged without any attempt to decode it. Other
                // words go through the checks below, and any exception there is logged and leaves
                // rOK false.
                if (ret == "bind_overflow")
                {
                    rOK = false;
                }
                else
                {
                    try
                    {
                        // version picks the check: "1" and "2" use the RSA register checks.
                        // Anything else, including the default "", decrypts the reply and accepts
                        // it only if its machine code equals Global.MachineCode and its product
                        // code starts with ProductCode. For example, a decrypted product code
                        // "ABC-PRO" passes for ProductCode "ABC".
                        switch (version)
                        {
                            case "1":
                                rOK = RSA.IsRegisterV1(ProductCode, Global.MachineCode, ret);
                                break;

                            case "2":
                                rOK = RSA.IsRegisterV2(ProductCode, Global.MachineCode, ret);
                                break;

                            default:
                                RSAData data = RSA.Decrypt(ret);
                                if (data != null && data.MachineCode == Global.MachineCode && data.ProductCode.StartsWith(ProductCode))
                                    rOK = true;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.OutputInfo(string.Format("解码异常：{0}", ret));
                        Log.OutputException(ex);
                    }
                }
            }

            // This runs on both outcomes, before the result is written to Global.license.
            Global.ClearLicenseCode();

            if (rOK == true)
            {
                Global.license.setValue("LicenseType", "Online", false);
                Global.license.setValue("LicenseCode", ret, false);
                Global.license.save(true);

                // Callers compare the result against "success". The verified code itself is kept
                // only in Global.license.
                return "success";
            }

            // On failure the stored LicenseCode is blanked and the server's text is returned, so a
            // rejected renewal also drops a license saved earlier.
            Global.license.setValue("LicenseCode", "", false);
            Global.license.save(true);

            return ret;
        }

        /// <summary>
        /// 获取产品所需的译码模块
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public List<SCMMaterial> GetProductModules(string productCode)
        {
            List<SCMMaterial> value = new List<SCMMaterial>();

            string url = string.Format("http://{0}/webservice/GetProduct.ashx?p={1}", currentHost, productCode);

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");

            // An empty reply gives an empty list. Other text is parsed as a JSON list of
            // SCMMaterial, with no catch, as in GetLicense.
            if (string.IsNullOrEmpty(ret))
                return value;

            value = JsonConvert.DeserializeObject<List<SCMMaterial>>(ret);

            return value;
        }

        /// <summary>
        /// 感应
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public string Pump(string token)
        {
            // Without a token no request is made and "" is returned, which callers cannot tell
            // apart from an empty server reply.
            if (string.IsNullOrEmpty(token))
                return "";

            string url = string.Format("http://{0}/webservice/pump.ashx?t={1}", currentHost, token);

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 发送反馈
        /// </summary>
        /// <param name="category"></param>
        /// <param name="mainbody"></param>
        /// <returns></returns>
        public string Feedback(string token, string category, string mainbody)
        {
            if (string.IsNullOrEmpty(token))
                return "";

            // Only mainbody is URL-encoded; token and category are inserted unchanged. An empty
            // token returns "" without a request, as in Pump.
            string url = string.Format("http://{0}/webservice/feedback.ashx?t={1}&c={2}&m={3}", currentHost, token, category, HttpUtility.UrlEncode(mainbody));

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 检查该时间段内是否发送过某种主题的反馈
        /// </summary>
        /// <param name="token"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public string CheckFeedback(string token, string category)
        {
            // Same guard as Feedback: an empty token returns "" without contacting the server.
            if (string.IsNullOrEmpty(token))
                return "";

            string url = string.Format("http://{0}/webservice/checkfeedback.ashx?t={1}&c={2}", currentHost, token, category);

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 请求向绑定邮箱发送验证码
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public string RequestActivationCode(string productCode, string loginName)
        {
            // A missing product code or login name returns "" without a request. ActivateForm's
            // switch treats "" as an error.
            if (string.IsNullOrEmpty(productCode))
                return "";

            if (string.IsNullOrEmpty(loginName))
                return "";

            string url = string.Format("http://{0}/webservice/RequestActivationCode.ashx?p={1}&u={2}", currentHost, productCode, loginName);

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 激活软件
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="loginName"></param>
        /// <param name="verifyCode"></param>
        /// <returns></returns>
        public string Activate(string productCode, string loginName, string verifyCode)
        {
            if (string.IsNullOrEmpty(productCode))
                return "";

            if (string.IsNullOrEmpty(loginName))
                return "";

            if (string.IsNullOrEmpty(verifyCode))
                return "";

            // ver is always "1", which matches the RSA.IsRegisterV1 check ActivateForm applies to
            // the reply. Global.MachineCode is sent with it, the same value that check compares
            // against.
            string url = string.Format("http://{0}/webservice/Activate.ashx?p={1}&u={2}&v={3}&m={4}&ver={5}", currentHost, productCode, loginName, verifyCode, Global.MachineCode, "1");

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        #endregion 用户相关


        #region Task任务相关

        /// <summary>
        /// 提交任务
        /// </summary>
        /// <returns></returns>
        public string SubmitTask(string token, string type, string title, string desc)
        {
            // token, type and title are required. desc may be empty and, like title, is
            // URL-encoded before it is joined into the query.
            if (string.IsNullOrEmpty(token))
                return "";

            if (string.IsNullOrEmpty(type))
                return "";

            if (string.IsNullOrEmpty(title))
                return "";

            title = HttpUtility.UrlEncode(title);
            desc = HttpUtility.UrlEncode(desc);
            string url = string.Format("http://{0}/webservice/Task/SubmitTask.ashx?token={1}&type={2}&title={3}&desc={4}", currentHost, token, type, title, desc);

            webRequest.IsAllowAutoRedirect = true;

            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 查询任务
        /// </summary>
        /// <returns></returns>
        public string QueryTask(string token, string type, string status)
        {
            // All three values are required and are sent without URL encoding.
            if (string.IsNullOrEmpty(token))
                return "";

            if (string.IsNullOrEmpty(type))
                return "";

            if (string.IsNullOrEmpty(status))
                return "";

            string url = string.Format("http://{0}/webservice/Task/QueryTask.ashx?token={1}&type={2}&status={3}", currentHost, token, type, status);

            webRequest.IsAllowAutoRedirect = true;
            string ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        #endregion Task任务相关

        #region 业务核心服务

        /// <summary>
        /// 业务核心：查询
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string QueryBizCore(string token, string type, string bizcode, string param)
        {
            // token is not checked here, unlike the other token-based calls. Only type and bizcode
            // are required.
            if (string.IsNullOrEmpty(type))
                return "";

            if (string.IsNullOrEmpty(bizcode))
                return "";

            string url = string.Format("http://{0}/webservice/QueryBizCore.ashx?token={1}&type={2}&bizcode={3}", currentHost, token, type, bizcode);

            webRequest.IsAllowAutoRedirect = true;

            // param goes through "{0}" formatting, so a null becomes "", and the result is
            // URL-encoded and posted as the body.
            string json = HttpUtility.UrlEncode(string.Format("{0}", param));

            // These timeouts are set on the shared webRequest, and no method here sets them back.
            // They stay in effect for every later call through this instance, including plain
            // GETs.
            webRequest.Timeout = 50000;
            webRequest.IOTimeout = 50000;

            string ret = webRequest.PostData(url, json);
            return ret;
        }

        /// <summary>
        /// WS服务
        /// </summary>
        /// <returns></returns>
        public string WSCall(bool isPost, string cmd, string url_param, string value_param)
        {
            // Requires a command and a selected host. url_param is appended raw after the Cmd
            // argument, so it must already be a valid query fragment such as "a=1&b=2".
            if (string.IsNullOrEmpty(cmd))
                return "";

            if (string.IsNullOrEmpty(currentHost))
                return "";

            string url = string.Format("http://{0}/webservice/WSCall.ashx?Cmd={1}&{2}", currentHost, cmd, url_param);

            webRequest.IsAllowAutoRedirect = true;
            string json = HttpUtility.UrlEncode(string.Format("{0}", value_param));
            webRequest.Timeout = 50000;
            webRequest.IOTimeout = 50000;

            string ret = "";
            // value_param is sent only by the POST branch; a GET ignores it.
            if (isPost)
                ret = webRequest.PostData(url, json);
            else
                ret = webRequest.getStringData(url, null, "utf-8");
            return ret;
        }

        /// <summary>
        /// 提交业务数据
        /// </summary>
        /// <param name="data"></param>
        public string SubmitBizData(string bizCode, string data)
        {
            string wsCmd = "BizData";
            // Here p carries the product code, not a password, and none of these values is
            // URL-encoded. The URL ends like WSCall.ashx?Cmd=BizData&BizCode=X&u=name&p=product,
            // and data is posted URL-encoded.
            string wsParam = string.Format("BizCode={0}&u={1}&p={2}",
                bizCode, Global.LoginName, Global.ProductCode);

            return WSCall(true, wsCmd, wsParam, data);
        }

        #endregion
    }
}
