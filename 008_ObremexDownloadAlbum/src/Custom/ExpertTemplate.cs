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
        /// Each call makes a new site bound to this template.
        /// </summary>
        public override Site CreateSiteInstance()
        {
            return new CustomSite(this);
        }
    }
}
