namespace Obremex.Download.Core
{
    /// <summary>
    /// 服务器 C# 模块中站点类的基类（模块类另加 createInstance() 返回自己的新实例）
    /// </summary>
    public class csharpSite : Site
    {
        public csharpSite()
            : base()
        {
        }
    }
}
