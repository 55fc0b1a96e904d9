/*
 * Declares an item type for the search source with no members beyond Item.
 */
namespace Obremex.Download.Album.Searcher
{
    using Obremex.Download.Core;

    public class QuanJingSearchPhoto : Item
    {
        
    }
}
