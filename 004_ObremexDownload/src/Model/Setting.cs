/*
 * Plain row shape for the settings table, whose name the BLL queries use.
 */
namespace Obremex.Download.Model
{
    public class Setting
    {
        public int Id;
        public string GroupCode;
        public string Key;
        public string Value;
        public string Remark;

        public static string TableName = "setting";  // 表名字定义

    }
}
