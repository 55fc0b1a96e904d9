using Obremex.Download.Core;

namespace Obremex.Download.Album.Searcher
{
    /// <summary>
    /// 全景搜索的设置窗口：按模板的 SettingPattern 生成（AISettingForm）
    /// </summary>
    public class QuanJingSearchSettingForm : AISettingForm
    {
        /// <summary>
        /// The form's fields follow the settings of the template made here.
        /// </summary>
        public QuanJingSearchSettingForm()
            : base(new QuanJingSearchTemplate())
        {
        }
    }
}
