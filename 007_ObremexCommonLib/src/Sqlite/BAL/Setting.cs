namespace Obremex.CommonLib.Sqlite.BAL
{
    /// <summary>
    /// 设置表（Id, GroupCode, Key, Value, Remark）
    /// </summary>
    public class Setting
    {
        public static string TableName = "setting";

        /// <summary>
        /// 键的值，没有这个键时为 default_value
        /// </summary>
        public static string get_setting_value(string key, string default_value)
        {
            // The first row with this key is used whatever its GroupCode; a NULL Value gives "",
            // not default_value.
            foreach (var row in SqlLiteHelper.Instance.query(string.Format("select Value from {0} where Key = @p0 limit 1", TableName), key))
            {
                return row["Value"].ToString();
            }
            return default_value;
        }
    }
}
