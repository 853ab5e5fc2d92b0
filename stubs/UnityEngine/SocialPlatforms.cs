// Stand-in for UnityEngine.SocialPlatforms: the types of the social API namespace (the game imports it; no platform is signed in).
namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public enum TimeScope { Today, Week, AllTime }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
    }
}
