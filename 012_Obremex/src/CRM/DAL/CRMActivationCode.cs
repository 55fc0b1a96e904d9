/*
 * Deletes old activation-code rows and adds query filters for the activation-code table named by
 * _from. Each filter4 method passes one condition to an inherited append helper.
 * Delete4GenerateTime builds its own statement and runs it immediately. The two time filters write
 * their cutoff into the where text, while the delete passes its cutoff as a parameter.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace Obremex.CRM.DAL
{
    public class CRMActivationCode : Dummy.CRMActivationCode
    {
        public CRMActivationCode()
        {

        }

        public bool Delete4GenerateTime(int days)
        {
            // The cutoff is inclusive. With days = 30, every row generated at or before this
            // moment minus 30 days is removed, and days = 0 removes everything up to now.
            string sql = string.Format("Delete {0} Where GenerateTime<=@GenerateTime",this._from);
            SqlParameter[] parms =
            {
                new SqlParameter("@GenerateTime",System.DateTime.Now.AddDays(-days))
            };
            return Execute(sql, parms);

        }
        public void filter4ProductCode(string code)
        {
            appendStringWhere4Equal("ProductCode", code);
        }

        public void filter4UserId(int userId)
        {
            appendIntWhere4Equal("UserId", userId);
        }

        public void filter4ActivationCode(string code)
        {
            appendStringWhere4Equal("ActivationCode", code);
        }

        /// <summary>
        /// The cutoff is written into the SQL as text in a format that reads the same in every
        /// culture.
        /// </summary>
        public void filter4LessThanGenerateTime(int days)
        {
            appendWhere("", string.Format("GenerateTime < '{0}'",DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)));
        }

        public void filter4GenerateTime(int days)
        {
            // This comparison is strict, and so is the one in filter4LessThanGenerateTime. A row
            // whose GenerateTime falls exactly on the cutoff matches neither filter.
            appendWhere("", string.Format("GenerateTime > '{0}'", DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)));

        }

    }
}
