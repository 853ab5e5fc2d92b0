/*
 * Request bodies the client turns into JSON for the clan server, one class per kind of call. Every
 * class derives from ClientRequestData, whose clan_id and player_id fields each constructor fills
 * as needed, and adds its own private fields under fixed snake_case keys. The classes have no
 * getters, so they are built once through their constructor and then serialized. A field a
 * constructor does not assign keeps its default of null, 0 or false, and under Newtonsoft's
 * default settings it is written with that value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    /// <summary>
    /// Holds the two ids most calls share. They are protected so each subclass constructor can
    /// assign them directly. With opt-in serialization, only fields that carry JsonProperty reach
    /// the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ClientRequestData
    {
        [JsonProperty("clan_id")]
        protected string mClanId;
        [JsonProperty("player_id")]
        protected string mPlayerId;
    }

    public class ClientRequestClanSearch : ClientRequestData
    {
        [JsonProperty("name")]
        private string mName;
        [JsonProperty("country")]
        private string mCountry;
        [JsonProperty("clan_type")]
        private int mClanType;
        [JsonProperty("search_count")]
        private int mSearchCount;
        [JsonProperty("page_no")]
        private int mPageNo;
        [JsonProperty("score")]
        private long mScore;

        /// <summary>
        /// The parameter order differs from the field order, since the name comes before the clan
        /// id. mPlayerId is never assigned here, so a search is sent with a null player id.
        /// </summary>
        public ClientRequestClanSearch(string inName, string inClanId, string inCountry, int inClanType, int inSearchCount, int inPageNo, long inScore)
        {
            mName = inName;
            mClanId = inClanId;
            mCountry = inCountry;
            mClanType = inClanType;
            mSearchCount = inSearchCount;
            mPageNo = inPageNo;
            mScore = inScore;
        }
    }

    public class ClientRequestJoinClan : ClientRequestData
    {
        [JsonProperty("message")]
        private string mMessage;
        [JsonProperty("request_id")]
        private string mRequestId;
        [JsonProperty("user_name")]
        private string mUserName;
        [JsonProperty("score")]
        private long mScore;

        /// <summary>
        /// mPlayerId is never assigned here, so it stays null in the body. The join is named by the
        /// clan id together with mRequestId, and the score is a long, so values beyond int range
        /// pass through intact.
        /// </summary>
        public ClientRequestJoinClan(string inClanId, string inMessage, string inRequestId, string inUserName, long inScore)
        {
            mClanId = inClanId;
            mMessage = inMessage;
            mRequestId = inRequestId;
            mUserName = inUserName;
            mScore = inScore;
        }
    }

    public class ClientRequestClanOrMemberDetails : ClientRequestData
    {
        [JsonProperty("member_ids")]
        private List<string> mMemberIds;
        [JsonProperty("clan_hash")]
        private string mClanHash;

        /// <summary>
        /// Both optional parameters default to null, so a caller can pass only the player and clan
        /// ids. A given member list is kept by reference, so changes made to it before
        /// serialization show up in the JSON array.
        /// </summary>
        public ClientRequestClanOrMemberDetails(string inPlayerId, string inClanId, List<string> inMemberIds = null, string inClanHash = null)
        {
            mPlayerId = inPlayerId;
            mClanId = inClanId;
            mMemberIds = inMemberIds;
            mClanHash = inClanHash;
        }
    }

    public class ClientRequestUpdateClanMemberDetails : ClientRequestData
    {
        [JsonProperty("score")]
        private long mScore;
        [JsonProperty("level")]
        private int mLevel;
        [JsonProperty("user_name")]
        private string mUserName;

        /// <summary>
        /// Sets all five fields, so the player's score, level and name always go out together with
        /// both ids.
        /// </summary>
        public ClientRequestUpdateClanMemberDetails(string inClanId, string inPlayerId, long inScore, int inLevel, string inUserName)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mScore = inScore;
            mLevel = inLevel;
            mUserName = inUserName;
        }
    }

    public class ClientRequestCreateOrEditClan : ClientRequestData
    {
        [JsonProperty("request_id")]
        private string mRequestId;
        [JsonProperty("user_name")]
        private string mUserName;
        [JsonProperty("name")]
        private string mClanName;
        [JsonProperty("clan_type")]
        private int mClanType;
        [JsonProperty("icon_id")]
        private int mIconId;
        [JsonProperty("description")]
        private string mDescription;
        [JsonProperty("country")]
        private string mCountry;
        [JsonProperty("capacity")]
        private int mCapacity;
        [JsonProperty("required_level")]
        private int mRequiredLevel;
        [JsonProperty("score")]
        private long mScore;

        /// <summary>
        /// The twelve parameters map one to one onto the two base ids and the ten own fields.
        /// inClanName is written under the key name, and none of the values, such as capacity or
        /// required level, are range-checked here.
        /// </summary>
        public ClientRequestCreateOrEditClan(string inClanId, string inPlayerId, string inRequestId, string inUserName, string inClanName, int inClanType, int inIconId, string inDescription, string inCountry, int inCapacity, int inRequiredLevel, long inScore)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mRequestId = inRequestId;
            mUserName = inUserName;
            mClanName = inClanName;
            mClanType = inClanType;
            mIconId = inIconId;
            mDescription = inDescription;
            mCountry = inCountry;
            mCapacity = inCapacity;
            mRequiredLevel = inRequiredLevel;
            mScore = inScore;
        }
    }

    public class ClientRequestMemberRoleOrClanExit : ClientRequestData
    {
        [JsonProperty("member_id")]
        private string mMemberId;
        [JsonProperty("role")]
        private int mRole;

        /// <summary>
        /// inRole is a plain int that no enum constrains here, so any value is accepted and sent.
        /// inMemberId names the member acted on, apart from the player id of the sender.
        /// </summary>
        public ClientRequestMemberRoleOrClanExit(string inClanId, string inPlayerId, string inMemberId, int inRole)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mMemberId = inMemberId;
            mRole = inRole;
        }
    }

    public class ClientRequestClanMessages : ClientRequestData
    {
        [JsonProperty("chat_hash")]
        private string mChatHash;
        [JsonProperty("message_type")]
        private int mMessageType;
        [JsonProperty("search_count")]
        private int mSearchCount;
        [JsonProperty("page_no")]
        private int mPageNo;

        /// <summary>
        /// Paging values are sent as given. Nothing here checks that search_count or page_no is
        /// positive, and the chat hash may be null.
        /// </summary>
        public ClientRequestClanMessages(string inPlayerId, string inClanId, string inChatHash, int inMessageType, int inSearchCount, int inPageNo)
        {
            mPlayerId = inPlayerId;
            mClanId = inClanId;
            mChatHash = inChatHash;
            mMessageType = inMessageType;
            mSearchCount = inSearchCount;
            mPageNo = inPageNo;
        }
    }

    public class ClientRequestSendMessage : ClientRequestData
    {
        [JsonProperty("message_type")]
        private int mMessageType;
        [JsonProperty("message")]
        private string mMessage;
        [JsonProperty("value")]
        private int mValue;
        [JsonProperty("expiry_duration")]
        private int mExpiryDuration;

        /// <summary>
        /// inExpiryDuration is sent unchanged. The settings asset defaults its expiry to 86400
        /// seconds, but nothing in this class ties the two values together.
        /// </summary>
        public ClientRequestSendMessage(string inClanId, string inPlayerId, int inMessageType, string inMessage, int inValue, int inExpiryDuration)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mMessageType = inMessageType;
            mMessage = inMessage;
            mValue = inValue;
            mExpiryDuration = inExpiryDuration;
        }
    }

    public class ClientRequestModifyMessage : ClientRequestData
    {
        [JsonProperty("target_message_id")]
        private string mTargetMessageId;
        [JsonProperty("modification_type")]
        private int mModificationType;
        [JsonProperty("player_name")]
        private string mPlayerName;

        /// <summary>
        /// inModificationType is a raw int, so any value is sent. The message being changed is
        /// named only by its id string.
        /// </summary>
        public ClientRequestModifyMessage(string inClanId, string inPlayerId, string inTargetMessageId, int inModificationType, string inPlayerName)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mTargetMessageId = inTargetMessageId;
            mModificationType = inModificationType;
            mPlayerName = inPlayerName;
        }
    }

    public class ClientRequestTournamentDetails : ClientRequestData
    {
        [JsonProperty("tournament_id")]
        private string mTournamentId;
        [JsonProperty("tournament_hash")]
        private string mTournamentHash;
        [JsonProperty("score")]
        private long mScore;
        [JsonProperty("claim_reward")]
        private bool mClaimReward;
        [JsonProperty("player_name")]
        private string mPlayerName;

        /// <summary>
        /// All seven fields are always assigned, including the hash and the claim flag. A caller
        /// must therefore pass a value for each, and an unused one still appears in the JSON.
        /// </summary>
        public ClientRequestTournamentDetails(string inClanId, string inPlayerId, string inTournamentId, string inTournamentHash, long inScore, bool inClaimReward, string inPlayerName)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mTournamentId = inTournamentId;
            mTournamentHash = inTournamentHash;
            mScore = inScore;
            mClaimReward = inClaimReward;
            mPlayerName = inPlayerName;
        }
    }

    public class ClientRequestLeaderboard : ClientRequestData
    {
        [JsonProperty("country")]
        private string mCountry;
        [JsonProperty("page_no")]
        private int mPageNo;
        [JsonProperty("search_count")]
        private int mSearchCount;
        [JsonProperty("tournament_id")]
        private string mTournamentId;
        /// <summary>
        /// LeaderBoardType is an enum, and without a string converter Newtonsoft writes it as its
        /// number.
        /// </summary>
        [JsonProperty("leaderboard_type")]
        private LeaderBoardType mLeaderboardType;

        /// <summary>
        /// Country-paged form: mClanId and mTournamentId are left null.
        /// </summary>
        public ClientRequestLeaderboard(string inCountry, int inPageNo, int inSearchCount, string inPlayerId, LeaderBoardType inLeaderboardType)
        {
            mCountry = inCountry;
            mPageNo = inPageNo;
            mSearchCount = inSearchCount;
            mPlayerId = inPlayerId;
            mLeaderboardType = inLeaderboardType;
        }

        /// <summary>
        /// Tournament form: mCountry stays null and page_no and search_count stay 0, so both are
        /// sent as 0.
        /// </summary>
        public ClientRequestLeaderboard(string inClanId, string inPlayerId, string inTournamentId, LeaderBoardType inLeaderboardType)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mTournamentId = inTournamentId;
            mLeaderboardType = inLeaderboardType;
        }
    }

    public class ClientRequestCreateTournament : ClientRequestData
    {
        [JsonProperty("unique_id")]
        private string mUniqueId;
        [JsonProperty("player_name")]
        private string mPlayerName;
        [JsonProperty("template_id")]
        private int mTemplateId;
        [JsonProperty("tournament_type")]
        private TournamentType mTournamentType;
        [JsonProperty("target")]
        private long mTarget;
        [JsonProperty("duration")]
        private long mDuration;
        [JsonProperty("start_time")]
        private long mStartTime;
        [JsonProperty("rewards")]
        private long[] mRewards;
        [JsonProperty("min_clan_level")]
        private int mMinClanLevel;
        [JsonProperty("max_clan_level")]
        private int mMaxClanLevel;
        [JsonProperty("participant_count")]
        private int mParticipantCount;
        [JsonProperty("clan_score")]
        private long mClanScore;

        /// <summary>
        /// inDurationInMinutes is copied into mDuration with no conversion and sent as duration, so
        /// the unit rests with the caller. mRewards is kept by reference, and the minimum clan
        /// level is not checked against the maximum.
        /// </summary>
        public ClientRequestCreateTournament(string inClanId, string inPlayerId, string inUniqueId, string inPlayerName, int inTemplateId, TournamentType inTournamentType, long inTarget, long inDurationInMinutes, long inStartTime, long[] inRewards, int inMinClanLevel, int inMaxClanLevel, int inParticipantCount, long inClanScore)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mUniqueId = inUniqueId;
            mPlayerName = inPlayerName;
            mTemplateId = inTemplateId;
            mTournamentType = inTournamentType;
            mTarget = inTarget;
            mDuration = inDurationInMinutes;
            mStartTime = inStartTime;
            mRewards = inRewards;
            mMinClanLevel = inMinClanLevel;
            mMaxClanLevel = inMaxClanLevel;
            mParticipantCount = inParticipantCount;
            mClanScore = inClanScore;
        }
    }
}
