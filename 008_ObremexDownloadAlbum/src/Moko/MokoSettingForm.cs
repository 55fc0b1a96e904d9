using Obremex.Download.Core;

namespace Obremex.Download.Album.Moko
{
    /// <summary>
    /// 美空的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class MokoSettingForm : AISettingForm
    {
        /// <summary>
        /// The form's fields follow the settings of the template made here.
        /// </summary>
        public MokoSettingForm()
            : base(new MokoTemplate())
        {
        }
    }
}
