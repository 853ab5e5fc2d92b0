/*
 * Open or closed track kinds; TrackCreator decides which from a track's loose ends.
 */
namespace Remy
{
    public enum TrackType
    {
        eOpen = 0,
        eClosed
    }
}
