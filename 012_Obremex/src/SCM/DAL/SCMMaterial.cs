/*
 * Builds query conditions for materials: the constructor sets the inherited sort field, and each
 * filter passes one column name and the caller's value to an inherited where-clause helper.
 */
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;


namespace Obremex.SCM.DAL
{
    public class SCMMaterial : Dummy.SCMMaterial
	{

        public SCMMaterial() : base() { 
            // The brackets quote the column name, because ORDER is a reserved word in SQL Server.
            _order = "[Order]";
        }

        /// <summary>
        /// 根据Number过滤
        /// </summary>
        /// <param name="number"></param>
        public void filter4Number(string number)
        {
            appendStringWhere4Equal("Number", number);
        }

        public void filterLikeNumber(string number)
        {
            appendStringWhere4Like("Number", number, LikeMode.after);
        }

        public void filterCategoryId(int categoryId)
        {
            appendIntWhere4Equal("CategoryId", categoryId);
        }
    }
}
