using System;
using System.Data;
using System.Globalization;

namespace Obremex.CommonLib.Architecture
{
    /// <summary>
    /// 模型对象的基类：每个表的模型都有自增主键 ID，DAL 用 getData 从数据行取值。
    /// </summary>
    [Serializable]
    public class ModelObject
    {
        public ModelObject() { }

        /// <summary>
        /// 主键；大于 0 表示已存在于数据库（BLL 的 Save 据此决定更新还是插入）
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 取数据行中某列的值；DBNull 得到 default(T)，数值按 T 转换（money → decimal，bigint → long）
        /// </summary>
        public T getData<T>(DataRow dr, string column)
        {
            object v = dr[column];
            if (v == null || v == DBNull.Value) return default(T);
            if (v is T) return (T)v;
            Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (t == typeof(string)) return (T)(object)Convert.ToString(v, CultureInfo.InvariantCulture);
            if (t == typeof(DateTime) && v is string) return (T)(object)DateTime.Parse((string)v, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}
