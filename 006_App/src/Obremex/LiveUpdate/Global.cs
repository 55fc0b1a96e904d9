/*
 * Holds process-wide updater state in one lazily created instance: status flags, the calling
 * product code and a Config object.
 */
using System;
using Obremex.CommonLib.App;

namespace Obremex.LiveUpdate
{
    public class Global
    {
        private static Global _Instance;
        public bool OfficalSiteIsOK = true;
        public string AppVersion = "";
        public string CallerProductCode = "";
        public Nullable<bool> IsOffLine;

        public static Global Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Global();
                }

                return _Instance;
            }
        }

        public Global()
        {
            // loadConfig is called on this object separately, by Program.Main and by
            // MainForm_Load.
            this.config= new Config();
        }

        public Config config { get; set; } // 系统配置
    }
}
