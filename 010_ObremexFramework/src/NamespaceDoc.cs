// Namespaces that 008's album files import (using ...;) but take no type from. A using of a
// namespace compiles only when that namespace holds a type the importing assembly can see, so each
// holds one empty NamespaceDoc class (the usual holder of a namespace's documentation) and nothing else.

namespace Obremex.Framework.Plugin
{
    /// <summary>Obremex.Framework.Plugin：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}
