/*
 * Adds the one query filter for license-module rows: matching the LicenseId of a given license.
 */
using System.Data.SqlClient;

namespace Obremex.CRM.DAL
{
    public class CRMLicenseModule : Dummy.CRMLicenseModule
    {
        public CRMLicenseModule()
        {

        }

        public void filter4LicenseId(int licenseId)
        {
            appendIntWhere4Equal("LicenseId", licenseId);
        }
    }
}
