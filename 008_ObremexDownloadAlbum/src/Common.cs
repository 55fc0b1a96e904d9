using Obremex.CommonLib.App;
using Obremex.Framework.Cloud;

namespace Obremex.Download.Album
{
    /// <summary>
    /// 插件共用的检查
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 服务器脚本要求更新的程序版本时提示升级（同 BaseForm.call_python）
        /// </summary>
        public static void CheckLowVersion()
        {
            // Only sets a tip and returns; any other error code leaves Global.Tip as it was.
            if (PythonManager.Instance._errorCode == PythonManager.ErrorCode.LowVersion)
            {
                Global.Tip = MultiLanguage.GetString("commonlib.text.LowAppVersion", "此功能需升级到最新版本才能正常运行");
            }
        }
    }
}
