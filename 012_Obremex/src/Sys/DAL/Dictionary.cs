/*
 * Adds a BizCode filter to dictionary data access. It passes LikeMode.after to the inherited like
 * helper rather than testing for equality.
 */
using System.Data.SqlClient;

namespace Obremex.Sys.DAL
{
    public class Dictionary : Dummy.Dictionary
	{

        public Dictionary(): base() { 
		}

        /// <summary>
        /// 根据BizCode过滤
        /// </summary>
        /// <param name="BizCode"></param>
        public void filter4BizCode(string BizCode)
        {
            appendStringWhere4Like("BizCode", BizCode, CommonLib.Architecture.DAL.LikeMode.after);
        }

	}
}
