/*
 * Has a single member, eNone, equal to zero.
 */
namespace Remy
{
    public enum AnnouncementSubType
    {
        eNone = 0
    }
}
