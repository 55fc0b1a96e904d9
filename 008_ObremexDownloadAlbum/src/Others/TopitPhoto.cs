/*
 * Declares TopitPhoto, an Item subclass with only an empty public constructor.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using Obremex.Gather;

namespace Obremex.Download.Album.Others
{
    public class TopitPhoto : Item
    {
        public TopitPhoto() { }
    }
}
