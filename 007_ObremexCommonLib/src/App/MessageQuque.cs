using System;

namespace Obremex.CommonLib.App
{
    /// <summary>
    /// 调试信息队列：最近的信息留在内存里，配置 IsLogDebug=1 时同时写入日志
    /// </summary>
    public class MessageQuque
    {
        private static MessageQuque _instance = new MessageQuque();
        public static MessageQuque Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// At most 1000 lines are kept in memory.
        /// </summary>
        private DataQuque<string> _messages = new DataQuque<string>() { Limit = 1000 };

        public void AddDebug(string msg, bool isOutput = false)
        {
            string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}", DateTime.Now, msg);
            // When full, the oldest line is dropped and the enqueue retried, so the newest 1000
            // always remain.
            if (!_messages.EnqueueData(line))
            {
                _messages.DequeueData(1);
                _messages.EnqueueData(line);
            }
            // Written only when the caller asks and the config's IsLogDebug is "1" or "true".
            if (isOutput && Global.config.getBoolValue("IsLogDebug", false))
                Log.OutputInfo(line + "\r\n");
        }

    }
}
