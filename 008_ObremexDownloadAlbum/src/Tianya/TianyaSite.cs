using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Tianya
{
    /// <summary>
    /// Site for 天涯论坛; all behaviour comes from pySite (the template's server scripts).
    /// </summary>
    public class TianyaSite:pySite
    {
        public TianyaSite()
        {
            this.CurrentTemplate = new TianyaTemplate();
        }
    }

}
