namespace Obremex.Sys.Model.Const
{
    /// <summary>
    /// 产品代码：从1-100为内置
    /// </summary>
    public class Product
    {
        /// <summary>
        /// 普通网站
        /// </summary>
        public const int CommonWeb = 1;
        /// <summary>
        /// 网店
        /// </summary>
        public const int WebSite = 2;
        /// <summary>
        /// 管理后台
        /// </summary>
        public const int WebSiteAdmin = 3;
        /// <summary>
        /// 网店会员中心
        /// </summary>
        public const int WebSiteMember = 201;

        /// <summary>
        /// SCM后台
        /// </summary>
        public const int SCMWeb = 4;
        /// <summary>
        /// EM后台
        /// </summary>
        public const int EM = 5;
    }
}
