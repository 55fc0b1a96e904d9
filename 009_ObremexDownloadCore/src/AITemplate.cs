namespace Obremex.Download.Core
{
    /// <summary>
    /// 规则模板：服务器规则（"Python"、"CSharp" 以外的类型）生成，由 AISite 按规则的匹配模式工作
    /// </summary>
    public class AITemplate : Template
    {
        public AITemplate(string caption, string number)
            : base()
        {
            this.Name = caption;
            this.Number = number;
            this.Type = TemplateType.AI;
            this.EnabelMultiTask = true;
            // The class names are stored as strings, so renaming AITemplate or AISite means
            // changing these too.
            this.TemplateClassName = "AITemplate";
            this.SiteClassName = "AISite";
        }
    }
}
