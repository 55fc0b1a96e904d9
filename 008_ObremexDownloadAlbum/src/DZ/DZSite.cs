using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.DZ
{
    /// <summary>
    /// Site for DZ论坛; all behaviour comes from pySite (the template's server scripts).
    /// </summary>
    public class DZSite:pySite
    {
        public DZSite()
        {
            this.CurrentTemplate = new Obremex.Download.Album.DZTemplate();
        }
    }

}
