/*
 * Declares this site's photo item type, which adds nothing to Item.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;

namespace Obremex.Download.Album.YupooX
{
    public class YupooXPhoto : Item
    {
    }


}
