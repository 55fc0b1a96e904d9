using Obremex.Download.Core;

namespace Obremex.Download.Album.Alibaba
{
    /// <summary>
    /// 速卖通的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class AliexpressSettingForm : AISettingForm
    {
        /// <summary>
        /// A new template each time; the base reads only its Number, Name and SettingPattern.
        /// </summary>
        public AliexpressSettingForm()
            : base(new AliexpressTemplate())
        {
        }
    }
}
