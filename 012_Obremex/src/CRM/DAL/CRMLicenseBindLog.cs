/*
 * Removes a user's bind-log entries for a product-code prefix and adds filters on operator,
 * machine, product, serial number and module for queries.
 */
using System.Data.SqlClient;

namespace Obremex.CRM.DAL
{
    public class CRMLicenseBindLog : Dummy.CRMLicenseBindLog
    {
        public CRMLicenseBindLog()
        {

        }

        public bool delete(int userId,string productCode)
        {
            // ProductCode is matched as a prefix, so "AB" removes entries for both AB and ABC. A
            // null code becomes the empty string, which removes all of the user's entries that
            // have a non-null ProductCode. Any % or _ in the code also acts as a LIKE wildcard.
            string sql = string.Format("Delete {0} Where UserId=@UserID and ProductCode Like @ProductCode + '%'", this._from);
            SqlParameter[] parms =
            {
                new SqlParameter("@UserID",userId),
                new SqlParameter("@ProductCode",productCode ?? "")
            };
            return Execute(sql, parms);
        }

        public void filter4LoginName(string loginName)
        {
            // The login name is compared with the OpMan column.
            appendStringWhere4Equal("OpMan", loginName);
        }

        public void filter4MachineCode(string machinceCode)
        {
            appendStringWhere4Equal("MachineCode", machinceCode);
        }


        public void filter4ProductCode(string productCode)
        {
            appendStringWhere4Equal("ProductCode", productCode);
        }

        public void filter4SerialNumber(string SerialNumber)
        {
            appendStringWhere4Equal("SerialNumber", SerialNumber);
        }


        public void filter4LikeProductCode(string productCode)
        {
            appendStringWhere4Like("ProductCode", productCode, CommonLib.Architecture.DAL.LikeMode.LEFT);
        }


        public void filter4ModuleCode(string moduleCode)
        {
            appendStringWhere4Equal("ModuleCode", moduleCode);
        }

    }
}
