/*
 * Track piece values of a layout cell, starting at 1; values 1 to 8 are the entry pieces
 * TrackCreator prefers as an open track's start.
 */
namespace Remy
{
    public enum TrackTypeSprite
    {
        eLeftEntry = 1,
        eRightEntry,
        eTopEntry,
        eBottomEntry,
        eTopLeftEntry,
        eTopRightEntry,
        eBottomLeftEntry,
        eBottomRightEntry,
        eTopLeftExit,
        eTopRightExit,
        eBottomLeftExit,
        eBottomRightExit
    }
}
