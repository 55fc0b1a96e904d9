using Obremex.Download.Core;

namespace Obremex.Download.Album.DZ
{
    /// <summary>
    /// DZ论坛的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class DZSettingForm : AISettingForm
    {
        /// <summary>
        /// The form's fields follow the settings of the template made here.
        /// </summary>
        public DZSettingForm()
            : base(new Obremex.Download.Album.DZTemplate())
        {
        }
    }
}
