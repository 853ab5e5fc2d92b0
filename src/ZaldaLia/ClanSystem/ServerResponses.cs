/*
 * Typed payloads for each clan server reply. Each adds its own fields to the status inherited from
 * ServerBasicData, so it can be read through ServerResponse<T>. Lists are exposed as AsReadOnly
 * wrappers over the parsed list, not copies. The classes differ on a missing list, though: clan
 * search, member details and leaderboard return null, while acknowledgements and messages return
 * an empty collection, so callers must check each one accordingly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    public class ServerResponseClanSearch : ServerBasicData
    {
        [JsonProperty("clans")]
        private List<ClanInfo> mClans;

        /// <summary>
        /// Returns null, not an empty collection, when the reply had no clans. Each call makes a
        /// new wrapper over the same list.
        /// </summary>
        public ReadOnlyCollection<ClanInfo> Clans
        {
            get { return mClans == null ? null : mClans.AsReadOnly(); }
        }
    }

    public class ServerResponseClanDetails : ServerBasicData
    {
        [JsonProperty("clan_info")]
        private ClanInfoAdvanced mClanInfo;
        [JsonProperty("clan_status")]
        private ClanStatus mClanStatus;
        [JsonProperty("request_id")]
        private string mRequestId;
        [JsonProperty("requested_clan_id")]
        private string mRequestedClanId;

        public ServerResponseClanDetails()
        {
        }

        public ServerResponseClanDetails(ClanInfoAdvanced inClanInfo, ClanStatus inClanStatus, string inRequestId, string inRequestedClanId, ServerStatusCode inStatus) : base(inStatus)
        {
            mClanInfo = inClanInfo;
            mClanStatus = inClanStatus;
            mRequestId = inRequestId;
            mRequestedClanId = inRequestedClanId;
        }

        public ClanInfoAdvanced ClanInfo { get { return mClanInfo; } }

        public ClanStatus CurrentClanStatus { get { return mClanStatus; } }

        public string RequestID { get { return mRequestId; } }

        public string RequestedClanID { get { return mRequestedClanId; } }
    }

    public class ServerResponseJoinClanAcknowledgement : ServerBasicData
    {
        [JsonProperty("acknowledgements")]
        private List<ClanAcknowledgement> mAcknowledgements;

        public ReadOnlyCollection<ClanAcknowledgement> AcknowledgementStatus
        {
            // A missing list yields an empty read-only collection, so callers can iterate without
            // a null check. A new empty list is made on each call.
            get { return (mAcknowledgements ?? new List<ClanAcknowledgement>()).AsReadOnly(); }
        }
    }

    public class ServerResponseMemberDetails : ServerBasicData
    {
        [JsonProperty("members")]
        private List<MemberInfo> mMembers;

        public ReadOnlyCollection<MemberInfo> MemberList
        {
            get { return mMembers == null ? null : mMembers.AsReadOnly(); }
        }
    }

    public class ServerResponseGetMessages : ServerBasicData
    {
        [JsonProperty("chat_hash")]
        private string mChatHash;
        [JsonProperty("messages")]
        private List<MessageInfo> mMessages;
        [JsonProperty("server_time")]
        private long mCurrentServerTime;

        public ServerResponseGetMessages()
        {
        }

        /// <summary>
        /// This constructor does not set mCurrentServerTime, so a reply built here reports a server
        /// time of 0.
        /// </summary>
        public ServerResponseGetMessages(string inChatHash, List<MessageInfo> inMessages, ServerStatusCode inStatus) : base(inStatus)
        {
            mChatHash = inChatHash;
            mMessages = inMessages;
        }

        public string ChatHash { get { return mChatHash; } }

        public ReadOnlyCollection<MessageInfo> Messages
        {
            get { return (mMessages ?? new List<MessageInfo>()).AsReadOnly(); }
        }

        public long CurrentServerTime { get { return mCurrentServerTime; } }
    }

    public class ServerResponseTournamentDetails : ServerBasicData
    {
        [JsonProperty("tournament_detail")]
        private TournamentDetails mTournamentDetail;

        public TournamentDetails TournamentDetail { get { return mTournamentDetail; } }
    }

    public class ServerResponseTournamentIds : ServerBasicData
    {
        [JsonProperty("tournaments")]
        private List<TournamentBasicDetails> mTournaments;

        /// <summary>
        /// Unlike the other lists, this one is returned directly and may be null. A caller that
        /// adds or removes items changes the parsed response itself.
        /// </summary>
        public List<TournamentBasicDetails> TournamentsBasicDetails { get { return mTournaments; } }
    }

    public class ServerResponseCreateTournment : ServerBasicData
    {
        [JsonProperty("tournament_id")]
        private string mTournamentId;

        public string TournamentID { get { return mTournamentId; } }
    }

    public class ServerResponseLeaderboard : ServerBasicData
    {
        [JsonProperty("leaderboard")]
        private List<GeneralLeaderboard> mLeaderboard;

        public ReadOnlyCollection<GeneralLeaderboard> Leaderboard
        {
            get { return mLeaderboard == null ? null : mLeaderboard.AsReadOnly(); }
        }
    }

    /// <summary>
    /// Meets ISessionToken through the Token getter alone, so token-handling code can read the
    /// value without knowing this reply type.
    /// </summary>
    public class RefreshTokenServerInfo : ServerBasicData, ISessionToken
    {
        [JsonProperty("token")]
        private string mToken;

        public string Token { get { return mToken; } }
    }
}
