/*
 * Settings access on the "Content" connection. The filters select settings by key, product and
 * category business code. setValue writes one value directly by product and key and does not use
 * those filters.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL
{
    public class Setting : Dummy.Setting
    {
        public Setting()
        {
            loadConnectString("Content");
        }

        /// <summary>
        /// 按Key过滤查询
        /// </summary>
        /// <param name="key"></param>
        public void filter4Key(string key)
        {
            // [Key] is bracketed because KEY is a reserved word in SQL Server.
            appendStringWhere4Equal("[Key]", key);
        }

        /// <summary>
        /// 按产品ID过滤
        /// </summary>
        /// <param name="productID"></param>
        public void filter4ProductID(int productID)
        {
            appendIntWhere4Equal("ProductID", productID);
        }

        public void filter4CategoryBizCode(string bizCode)
        {
            appendStringWhere4Equal("CategoryBizCode", bizCode);
        }

        public bool setValue(int productID, string key, string value)
        {
            // This changes only an existing row that matches both ProductID and Key; no row is
            // created when none matches.
            string sql = string.Format(@"
Update {0} Set Value=@Value Where ProductID=@ProductID And [Key]=@Key", _from);
            SqlParameter[] paras = new List<SqlParameter>() { new SqlParameter("@Key", key)
                                                            , new SqlParameter("@Value", value)
                                                            , new SqlParameter("@ProductID", productID) }.ToArray();
            return this.Execute(sql, paras);
        }
    }
}
