/*
 * Declares an item type for this source that adds nothing to the base Item.
 */
namespace Obremex.Download.Album.Others
{
    using Obremex.Download.Core;

    public class SothebysPhoto : Item
    {

    }
}
