/*
 * Exposes the SysExpandAttribute mapping with nothing added to its base.
 */
using System.Data.SqlClient;

namespace Obremex.Sys.DAL
{
    public class ExpandAttribute : Dummy.ExpandAttribute
	{

        public ExpandAttribute()
            : base() { 
		}
	}
}
