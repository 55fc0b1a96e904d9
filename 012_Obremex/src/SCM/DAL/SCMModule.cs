/*
 * Builds query conditions for modules in the same way: the constructor sets a bracketed sort
 * field, and the filters hand CategoryId or Number to inherited equality helpers.
 */
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;


namespace Obremex.SCM.DAL
{
    public class SCMModule : Dummy.SCMModule
	{

        public SCMModule() : base() { 
            // [Order] is bracketed because ORDER is reserved in SQL Server.
            _order = "[Order]";
        }

        /// <summary>
        /// 根据CategoryId过滤
        /// </summary>
        /// <param name="categoryId"></param>
        public void filter4CategoryId(int categoryId)
        {
            appendIntWhere4Equal("CategoryId", categoryId);
        }

        /// <summary>
        /// 根据Number过滤
        /// </summary>
        /// <param name="number"></param>
        public void filter4Number(string number)
        {
            appendStringWhere4Equal("Number", number);
        }
    }
}
