/*
 * Holds OEM branding read from the running executable's version resource. init must be called
 * first; until then all fields are empty and isOEM is false. Number comes from the LegalTrademarks
 * entry, ProductName and Version from the matching entries, and ProductCode is never set by init.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Obremex.CommonLib.App;

namespace Obremex.Framework.Cloud
{
    public class OEMManager
    {
        public string ProductCode = "";

        /// <summary>
        /// OEM编号
        /// </summary>
        public string Number = "";

        /// <summary>
        /// OEM产品名称
        /// </summary>
        public string ProductName = "";

        public string Version = "";

        /// <summary>
        /// True only when init found a non-empty LegalTrademarks value.
        /// </summary>
        public bool isOEM
        {
            get
            {
                return !string.IsNullOrEmpty(this.Number);
            }
        }

        //静态变量用来保存类的唯一实例
        protected static OEMManager _Instance;

        /// <summary>
        /// 获取实例，同时兼顾了延迟加载,只有当类实例被引用时才创建对象。
        /// </summary>
        public static OEMManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new OEMManager();
                }
                return _Instance;
            }
        }

        public OEMManager()
        {

        }

        public bool init()
        {
            var ver = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            if (ver != null)
            {
                this.Number = ver.LegalTrademarks;
                this.ProductName = ver.ProductName;
                this.Version = ver.ProductVersion;
                return true;
            }
            return false;
        }


    }
}
