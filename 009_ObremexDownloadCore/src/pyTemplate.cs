namespace Obremex.Download.Core
{
    /// <summary>
    /// 脚本模板：服务器规则（Type "Python"）生成，由 pySite 按模板脚本的动作列表工作
    /// </summary>
    public class pyTemplate : Template
    {
        public pyTemplate(string caption, string number)
            : base()
        {
            this.Name = caption;
            this.Number = number;
            // PyScript rather than Site. The inherited CreateSiteInstance resolves "pySite" with
            // findType.
            this.Type = TemplateType.PyScript;
            this.EnabelMultiTask = true;
            this.TemplateClassName = "pyTemplate";
            this.SiteClassName = "pySite";
        }
    }
}
