// Namespaces of the download core that files of 008 import (using ...;) but take no type from. A
// using of a namespace compiles only when that namespace holds a type the importing assembly can
// see, so each holds one empty NamespaceDoc class (as in Obremex.CommonLib) and nothing else.

namespace Obremex.Download.Core.Net
{
    /// <summary>Obremex.Download.Core.Net：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.Download.Engine.Util
{
    /// <summary>Obremex.Download.Engine.Util：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.Download.Engine.Gatherer
{
    /// <summary>Obremex.Download.Engine.Gatherer：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}
