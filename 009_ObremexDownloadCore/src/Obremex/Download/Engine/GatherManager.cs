using System.Threading;
using Obremex.CommonLib.Net;

namespace Obremex.Download.Engine
{
    /// <summary>
    /// 采集运行控制：整个进程共用一个。Sites poll EnableRun (false = stop) and call RunPause, which
    /// blocks while the run is paused; all sites share cookieManager.
    /// </summary>
    public class GatherManager
    {
        private static GatherManager _Instance = null;
        private static readonly object _lock = new object();

        public static GatherManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    lock (_lock)
                    {
                        if (_Instance == null) _Instance = new GatherManager();
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Set while the run may go on; cleared while paused.
        /// </summary>
        private readonly ManualResetEvent _running = new ManualResetEvent(true);

        public GatherManager()
        {
            EnableRun = true;
            cookieManager = new CookieManager();
        }

        /// <summary>
        /// 是否允许继续运行，false 时站点尽快返回
        /// </summary>
        public bool EnableRun { get; set; }

        /// <summary>
        /// 是否已暂停
        /// </summary>
        public bool IsPaused
        {
            get { return !_running.WaitOne(0); }
        }

        /// <summary>
        /// 所有站点共用的 Cookie
        /// </summary>
        public CookieManager cookieManager;

        /// <summary>
        /// 开始（或重新开始）运行
        /// </summary>
        public void Start()
        {
            EnableRun = true;
            _running.Set();
        }

        public void Pause()
        {
            _running.Reset();
        }

        public void Resume()
        {
            _running.Set();
        }

        /// <summary>
        /// 停止：暂停中的站点也会放行并看到 EnableRun = false
        /// </summary>
        public void Stop()
        {
            EnableRun = false;
            _running.Set();
        }

        /// <summary>
        /// Blocks while paused; returns at once when running or stopped.
        /// </summary>
        public void RunPause()
        {
            _running.WaitOne();
        }
    }
}
