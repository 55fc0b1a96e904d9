/*
 * Exposes the TMEvent table mapping with nothing added to its base.
 */
using System.Data.SqlClient;


namespace Obremex.Task.DAL
{
    public class TMEvent : Dummy.TMEvent
    {

        public TMEvent()
            : base() {
        }
    }
}
