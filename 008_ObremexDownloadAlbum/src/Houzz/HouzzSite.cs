/*
 * Site type whose only setup is to install a fresh HouzzTemplate as its current template.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.Houzz
{
    public class HouzzSite:pySite
    {
        public HouzzSite()
        {
            this.CurrentTemplate = new HouzzTemplate();
        }
    }

}
