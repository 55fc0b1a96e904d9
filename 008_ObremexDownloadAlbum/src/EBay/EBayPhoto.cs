/*
 * Item subtype for eBay photos whose constructor only calls Item's parameterless constructor.
 */
using Obremex.Download.Core;

namespace Obremex.Download.Album.EBay
{
    public class EBayPhoto : Item
    {
        public EBayPhoto()
            : base()
        {

        }

    }
}
