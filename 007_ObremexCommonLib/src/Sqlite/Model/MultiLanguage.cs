namespace Obremex.CommonLib.Sqlite.Model
{
    /// <summary>
    /// 多语言文字：某语言（Category）下某个键（Key）的文字（Value）
    /// </summary>
    public class MultiLanguage
    {
        public int Id;
        public string Category;
        public string Key;
        public string Value;
        public string Remark;

        /// <summary>
        /// Read by both BAL.MultiLanguage and Controller; changing it renames the table for both.
        /// </summary>
        public static string TableName = "multi_language";
    }
}
