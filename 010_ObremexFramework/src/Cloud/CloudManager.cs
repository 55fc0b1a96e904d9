/*
 * Sends calls to the cloud web service on the first host that answers a health check. The
 * constructor reads a comma-separated host list from config and initServer tests each host in
 * order, keeping the first that replies "ok". WSGetData and WSPostData build a WSCall.ashx URL
 * carrying the command, business code, product code, token and extra query text. They return an
 * empty string without sending anything when cmd is empty or no host was found.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Util;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;

namespace Obremex.Framework.Cloud
{
    public class CloudManager
    {
        //静态变量用来保存类的唯一实例
        protected static CloudManager _Instance;

        /// <summary>
        /// 获取实例，同时兼顾了延迟加载,只有当类实例被引用时才创建对象。
        /// </summary>
        public static CloudManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new CloudManager();
                }
                return _Instance;
            }
        }

        PIWebRequest _dmhr = new PIWebRequest();

        /// <summary>
        /// Candidate hosts in the order they were configured.
        /// </summary>
        List<string> _servers = new List<string>();

        /// <summary>
        /// The chosen host. It stays empty when no host passed testConnect, and then every WS call
        /// returns "".
        /// </summary>
        string _host = "";
        string _charset = "utf-8";

        public CloudManager()
        {
            //服务主机来自 config.xml 的 WebServiceHosts（逗号分隔）
            initServer(new List<string>(Global.config.getValue("WebServiceHosts").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)));
        }

        /// <summary>
        /// Replaces the host list and picks a host. With "a,b", where a fails the test and b
        /// answers "ok", _host becomes b. If every test fails, _host keeps its previous value.
        /// </summary>
        public void initServer(List<string> servers)
        {
            _servers.Clear();
            _servers.AddRange(servers);
            foreach (var item in _servers)
            {
                if (this.testConnect(item))
                {
                    _host = item;
                    break;
                }
            }
        }

        /// <summary>
        /// A host counts as reachable only if its test page returns exactly "ok". Any other body,
        /// including an empty one, gives false.
        /// </summary>
        public bool testConnect(string host)
        {
            string Url = string.Format("http://{0}/webservice/test.ashx", host);

            var result = _dmhr.getStringData(Url, null, _charset, 2, true);
            if (result == "ok")
            {
                return true;
            }
            return false;
        }


        public string WSGetData(string cmd, string bizcode, string url_param)
        {
            string returnValue = "";

            if (string.IsNullOrEmpty(cmd)) { return returnValue; }
            if (string.IsNullOrEmpty(_host)) { return returnValue; }

            // url_param is appended as raw query text after "&", for example "moduleKey=Order", so
            // the caller must encode it.
            string Url = string.Format("http://{0}/webservice/WSCall.ashx?Cmd={1}&bizcode={2}&product_code={3}&token={4}&{5}", _host, cmd, bizcode, Global.ProductCode, Global.Token, url_param);

            return _dmhr.getStringData(Url, null, _charset, 2, true);
        }

        public string WSPostData(string cmd, string bizcode, string url_param, string value_param)
        {
            string returnValue = "";

            if (string.IsNullOrEmpty(cmd)) { return returnValue; }
            if (string.IsNullOrEmpty(_host)) { return returnValue; }


            string Url = string.Format("http://{0}/webservice/WSCall.ashx?Cmd={1}&bizcode={2}&product_code={3}&token={4}&{5}", _host, cmd, bizcode, Global.ProductCode, Global.Token, url_param);
            // The body is the URL-encoded value_param. An empty value_param posts an empty body.
            var postData = System.Web.HttpUtility.UrlEncode(string.Format("{0}", value_param));
            return _dmhr.PostData(Url, postData, null, _charset, 2);
        }
    }
}
