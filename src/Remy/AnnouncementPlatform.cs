/*
 * Targets announcements at all platforms (0), Android (1) or iOS (2).
 */
namespace Remy
{
    public enum AnnouncementPlatform
    {
        eAll = 0,
        eAndroid,
        eIOS
    }
}
