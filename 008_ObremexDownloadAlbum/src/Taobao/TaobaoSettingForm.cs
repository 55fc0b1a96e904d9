using Obremex.Download.Core;

namespace Obremex.Download.Album.Taobao
{
    /// <summary>
    /// 淘宝、天猫的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class TaobaoSettingForm : AISettingForm
    {
        /// <summary>
        /// The form's fields follow the settings of the template made here.
        /// </summary>
        public TaobaoSettingForm()
            : base(new Obremex.Download.Album.TaobaoTemplate())
        {
        }
    }
}
