using Obremex.Framework.Cloud;

namespace Obremex.Download.Core
{
    /// <summary>
    /// C# 模板：站点类是服务器下发的 C# 模块（模块编码 = 模板编号），运行时编译，
    /// 其 createInstance() 生成站点；模块不可用时的站点不接受任何输入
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
            // The module key is Number. A null or non-Site result falls through to
            // UnavailableSite.
            Site site = CSharpManager.Instance.Run(Number, "createInstance") as Site;
            if (site == null)
            {
                site = new UnavailableSite();
            }
            // Set on both paths, including the unavailable site.
            site.CurrentTemplate = this;
            return site;
        }

        /// <summary>
        /// 模块不可用（取不到、编译不过或没有 createInstance）时的站点
        /// </summary>
        private class UnavailableSite : csharpSite
        {
            /// <summary>
            /// Rejects every input with the same message, so no download starts.
            /// </summary>
            public override string check_input(string url)
            {
                return "模块不可用";
            }
        }
    }
}
