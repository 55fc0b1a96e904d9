using System.Data;

namespace Obremex.CommonLib.Architecture
{
    /// <summary>
    /// 业务层对象的基类；业务层只以静态方法使用，每次调用新建一个 DAL 对象。
    /// </summary>
    public class BLLObject
    {
        public BLLObject() { }

        /// <summary>
        /// 按逗号分隔的 ID 列表取数据表
        /// </summary>
        public static DataTable getDTByIDs<T>(string ids, string x) where T : DALObject, new()
        {
            T dal = new T();
            dal.appendIntWhere4In("ID", ids);
            return dal.GetDT();
        }
    }
}
