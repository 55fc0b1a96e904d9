using Obremex.Framework.Cloud;

namespace Obremex.Download.Core
{
    /// <summary>
    /// C# 模板：站点类是服务器下发的 C# 模块（模块编码 = 模板编号），运行时编译，
    /// 其 createInstance() 生成站点；模块不可用时为基础 csharpSite
    /// </summary>
    public class csharpTemplate : Template
    {
        public csharpTemplate(string caption, string number)
            : base()
        {
            this.Name = caption;
            this.Number = number;
            this.Type = TemplateType.Site;
            this.EnabelMultiTask = true;
            this.TemplateClassName = "csharpTemplate";
            this.SiteClassName = "csharpSite";
        }

        public override Site CreateSiteInstance()
        {
            Site site = CSharpManager.Instance.Run(Number, "createInstance") as Site;
            if (site == null)
            {
                return base.CreateSiteInstance();
            }
            site.CurrentTemplate = this;
            return site;
        }
    }
}
