/*
 * Serializable account type that adds nothing to the Dummy CRMAccount it extends.
 */
using System;

namespace Obremex.CRM.Model
{
    [Serializable]
    public class CRMAccount : Obremex.CRM.Model.Dummy.CRMAccount
    {
        public CRMAccount()
        {
        }
    }
}
