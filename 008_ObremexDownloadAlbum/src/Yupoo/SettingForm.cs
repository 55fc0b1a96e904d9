using Obremex.Download.Core;

namespace Obremex.Download.Album.Yupoo
{
    /// <summary>
    /// 又拍图片管家的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class SettingForm : AISettingForm
    {
        /// <summary>
        /// The form's fields follow the settings of the template made here.
        /// </summary>
        public SettingForm()
            : base(new Obremex.Download.Album.YupooX.YupooXTemplate())
        {
        }
    }
}
