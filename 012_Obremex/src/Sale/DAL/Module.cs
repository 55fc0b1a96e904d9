/*
 * Adds to the generated Module access a default sort on the bracketed Order column and filters by
 * SerialId and Number through the base where-builders.
 */
using Obremex.CommonLib.Architecture.DAL;
using Obremex.Sale.DAL.Dummy;

namespace Obremex.Sale.DAL
{
    public class Module : Dummy.Module
    {
        public Module():base()
        {
            this.setOrder("[Order]");
        }

        public void filter4SerialId(int serialId)
        {
            this.appendIntWhere4Equal("SerialId", serialId);
        }
        public void filter4Number(string number)
        {
            this.appendStringWhere4Equal("Number", number);
        }
    }
}
