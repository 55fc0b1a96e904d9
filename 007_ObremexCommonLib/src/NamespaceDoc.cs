// Namespaces that files of other parts import (using ...;) but take no type from. A using of a
// namespace compiles only when that namespace holds a type the importing assembly can see, so each
// holds one empty NamespaceDoc class (the usual holder of a namespace's documentation) and nothing else.

namespace Obremex.CommonLib.Base
{
    /// <summary>Obremex.CommonLib.Base：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.SystemInformation
{
    /// <summary>Obremex.CommonLib.SystemInformation：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Utility
{
    /// <summary>Obremex.CommonLib.Utility：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Extensions
{
    /// <summary>Obremex.CommonLib.Extensions：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Extension
{
    /// <summary>Obremex.CommonLib.Extension：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Query
{
    /// <summary>Obremex.CommonLib.Query：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Common
{
    /// <summary>Obremex.CommonLib.Common：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Database
{
    /// <summary>Obremex.CommonLib.Database：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.FuncLib
{
    /// <summary>Obremex.CommonLib.FuncLib：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.App.Configurations
{
    /// <summary>Obremex.CommonLib.App.Configurations：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.App.XML
{
    /// <summary>Obremex.CommonLib.App.XML：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.App.Offline
{
    /// <summary>Obremex.CommonLib.App.Offline：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Encrypt.Base64
{
    /// <summary>Obremex.CommonLib.Encrypt.Base64：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.SimpleTag
{
    /// <summary>Obremex.CommonLib.SimpleTag：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Http
{
    /// <summary>Obremex.CommonLib.Http：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Media
{
    /// <summary>Obremex.CommonLib.Media：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Forms
{
    /// <summary>Obremex.CommonLib.Forms：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Data
{
    /// <summary>Obremex.CommonLib.Data：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Data.JSON
{
    /// <summary>Obremex.CommonLib.Data.JSON：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Util.OElement
{
    /// <summary>Obremex.CommonLib.Util.OElement：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLib.Net.WebEngine
{
    /// <summary>Obremex.CommonLib.Net.WebEngine：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}

namespace Obremex.CommonLibrary.Common
{
    /// <summary>Obremex.CommonLibrary.Common：只被引用（using），没有类型被使用</summary>
    public static class NamespaceDoc { }
}
