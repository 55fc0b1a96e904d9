/*
 * Selects a database kind; the default zero value is SqlServer.
 */
namespace Obremex.CommonLib.Architecture
{
    public enum DbType
    {
        SqlServer,
        SqlLite
    }
}
