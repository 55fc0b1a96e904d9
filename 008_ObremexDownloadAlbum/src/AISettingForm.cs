using Obremex.Download.Core;
using Obremex.Framework.UI.WinForm;

namespace Obremex.Download.Album
{
    /// <summary>
    /// 模板的设置窗口：按模板的 SettingPattern 生成（XMLUIForm），设置项存为 Number + "." + key
    /// </summary>
    public class AISettingForm : XMLUIForm
    {
        public AISettingForm(Template template)
        {
            // Settings are stored under this Number as prefix, so templates sharing a Number share
            // settings.
            ConfigNumber = template.Number;
            Caption = template.Name + " - ";
            XmlPattern = template.SettingPattern;
        }
    }
}
