/*
 * Store identifiers numbered from 1, one for the Apple store and one for the Play store.
 */
namespace Remy
{
    public enum StoreIDs
    {
        AppleStore = 1,
        PlayStore = 2
    }
}
