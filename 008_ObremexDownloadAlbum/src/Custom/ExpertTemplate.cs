using Obremex.Download.Core;

namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// 专家模板：用户自己定义规则（分离地址的 JavaScript 脚本等）的模板；
    /// CustomSite 从它取脚本。
    /// </summary>
    public class ExpertTemplate : Template
    {
        public ExpertTemplate()
        {
            this.Type = TemplateType.Expert;
            this.DetachUrlJSScript = "";
        }

        /// <summary>
        /// 分离URL所用JS脚本（模板的公用函数）
        /// </summary>
        public virtual string DetachUrlJSScript { get; set; }

        /// <summary>
        /// Each call makes a new CustomSite without a template of its own (EasyTemplate).
        /// </summary>
        public override Site CreateSiteInstance()
        {
            return new CustomSite();
        }

        /// <summary>
        /// 新建模板：配置窗口编辑一个新的自定义模板，保存到 Rules\
        /// </summary>
        public override System.Windows.Forms.DialogResult CallSetting()
        {
            return new CustomTemplateSettingForm().ShowDialog();
        }
    }
}
