using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Moko
{
    /// <summary>
    /// Site for 美空; all behaviour comes from pySite (the template's server scripts).
    /// </summary>
    public class MokoSite:pySite
    {
        public MokoSite()
        {
            this.CurrentTemplate = new MokoTemplate();
        }
    }

}
