/*
 * Request kinds sent to the game server, from server time and progress to gifts, leaderboards,
 * purchases, notifications and analytics.
 */
namespace Remy
{
    public enum eRequestMessageType
    {
        /// <summary>
        /// Numbering starts at 1 and each later member counts up by one, so GameConfig is 2 and
        /// dumpUserPlayData is 29.
        /// </summary>
        ServerTime = 1,
        GameConfig,
        SetProgress,
        GetProgress,
        BestGame,
        RequestGift,
        GetGifts,
        GetGiftCount,
        UpdateGift,
        SetLeaderboard,
        GetLeaderboard,
        GetFriendLevels,
        SetLeaderboardForSpecialEvent,
        GetLeaderboardForSpecialEvent,
        SetVolatileData,
        GetVolatileData,
        VerifyReceipt,
        UpdateIAPDetails,
        DeepLinkOffer,
        RedeemFreeOffer,
        PushNotification,
        PushNotificationMessage,
        GetAnnouncements,
        LikesCount,
        LikedOnPost,
        FetchAttributionStatus,
        SendDDNAid,
        ErrorAnalysis,
        dumpUserPlayData
    }
}
