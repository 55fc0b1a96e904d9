/*
 * One favorite table row; TableName supplies the table name used in queries.
 */
namespace Obremex.Download.Model
{
    public class Favorite
    {
        public static string TableName = "favorite";
        public int Id;
        public string Name;
        public string SiteNumber;
        public string Url;
        public string Remark;
    } // Favorite
} // namespace
