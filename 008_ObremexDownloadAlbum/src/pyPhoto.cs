/*
 * An Item subclass that adds only a constructor calling the base.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album
{
    public class pyPhoto : Item
    {
        public pyPhoto()
            : base()
        {
            
        }
    }
}
