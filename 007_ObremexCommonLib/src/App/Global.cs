using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Obremex.CommonLib.App.Cryptography;

namespace Obremex.CommonLib.App
{
    /// <summary>
    /// 全局信息：配置、授权、登录状态、调试日志
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Initialised in order on first use of Global. A load error is only logged and leaves that
        /// store empty.
        /// </summary>
        private static Config _config = CreateStore("config.xml");
        private static Config _license = CreateStore("license.xml");
        private static MessageQuque _logs = MessageQuque.Instance;

        // 程序目录下的 config.xml / license.xml，启动时读入
        private static Config CreateStore(string filename)
        {
            Config c = new Config();
            c.setFilename(Application.StartupPath + "\\" + filename);
            c.loadConfig();
            return c;
        }

        /// <summary>
        /// 配置（config.xml）
        /// </summary>
        public static Config config
        {
            get { return _config; }
        }

        /// <summary>
        /// 授权信息（license.xml）：LicenseType、LicenseCode
        /// </summary>
        public static Config license
        {
            get { return _license; }
        }

        public static MessageQuque logs
        {
            get { return _logs; }
        }

        public static string ProductCode
        {
            get { return config.getValue("ProductCode"); }
        }

        public static string ProductShortName
        {
            get { return config.getValue("ProductShortName"); }
        }

        public static string ClientFlag
        {
            get { return config.getValue("ClientFlag"); }
        }

        /// <summary>
        /// 登录令牌，空表示未登录（试用）
        /// </summary>
        public static string Token = "";

        public static string LoginName
        {
            get { return config.getValue("LoginName"); }
            // Kept in memory only, until config.save is called.
            set { config.setValue("LoginName", value); }
        }

        /// <summary>
        /// 密码的MD5
        /// </summary>
        public static string Password
        {
            get { return config.getValue("Password"); }
            set { config.setValue("Password", value); }
        }

        public static bool IsAutoLogin
        {
            get { return config.getBoolValue("IsAutoLogin", false); }
            // Stored as "1"/"0".
            set { config.setBoolValue("IsAutoLogin", value); }
        }

        public static string MachineCode
        {
            get { return Hardware.MachineCode.Entity.MachineCode; }
        }

        public static DateTime RealTime
        {
            get { return DateTime.Now; }
        }

        public static bool IsDebugMode = false;
        public static bool IsTrial = true;
        public static string OrderNumber = "";
        public static bool OfficalSiteIsOK = false;

        /// <summary>
        /// 最近一次的状态或错误信息
        /// </summary>
        public static string Tip = "";

        public static string LicenseType
        {
            get { return license.getValue("LicenseType"); }
        }

        /// <summary>
        /// 当前授权的到期日，无有效授权时为 DateTime.MinValue
        /// </summary>
        public static DateTime GetExpireDate()
        {
            // Starts at MinValue so any matching entry wins. Entries for other machine codes are
            // ignored, and the latest date across every product is returned.
            DateTime expire = DateTime.MinValue;
            List<RSAData> list = RSA.DecryptV2(license.getValue("LicenseCode"));
            if (list != null)
            {
                foreach (RSAData d in list)
                {
                    if (d.MachineCode == MachineCode && d.ExpireDate > expire)
                        expire = d.ExpireDate;
                }
            }
            return expire;
        }

        public static void ClearLicenseCode()
        {
            // Clears the values in memory only; license.xml changes only when license is saved.
            license.setValue("LicenseType", "", false);
            license.setValue("LicenseCode", "", false);
        }

        /// <summary>
        /// 已授权（未过期）的系列，如 Biz、Art、Video
        /// </summary>
        public static List<string> GetLicensedSerial()
        {
            List<string> serials = new List<string>();
            List<RSAData> list = RSA.DecryptV2(license.getValue("LicenseCode"));
            if (list != null)
            {
                foreach (RSAData d in list)
                {
                    // Expired entries are skipped against the local clock. A serial listed by
                    // several entries is returned once.
                    if (d.MachineCode == MachineCode && d.ProductCode.StartsWith(ProductCode) && d.ExpireDate > RealTime && !serials.Contains(d.SerialNumber))
                        serials.Add(d.SerialNumber);
                }
            }
            return serials;
        }

        /// <summary>
        /// 程序目录，不带结尾的 \
        /// </summary>
        public static string getAppPath(AppType appType = AppType.WinForm)
        {
            string path = appType == AppType.WebForm ? System.Web.HttpRuntime.AppDomainAppPath : Application.StartupPath;
            // Both separators are trimmed. For example, "C:\App\" becomes "C:\App".
            return path.TrimEnd('\\', '/');
        }

        /// <summary>
        /// 本程序版本不低于 minAppVersion 时为 true
        /// </summary>
        public static bool verify_version(string minAppVersion)
        {
            Version min;
            // An empty or unparsable minimum sets no requirement.
            if (string.IsNullOrEmpty(minAppVersion) || !Version.TryParse(minAppVersion, out min))
                return true;
            // The entry assembly is null when hosted without an exe, as under ASP.NET. The version
            // of this library is then used.
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return entry.GetName().Version >= min;
        }
    }
}
