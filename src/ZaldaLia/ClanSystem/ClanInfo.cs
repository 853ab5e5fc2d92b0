/*
 * Data models for clan server replies, read with Newtonsoft.Json. With opt-in serialization only
 * fields marked JsonProperty are read or written, and each sits in a private field behind a
 * get-only property, so values come only from the JSON or, for ClanStatus, a constructor.
 * ClanInfoAdvanced adds the member list and helpers over it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ClanInfo
    {
        [JsonProperty("clan_id")]
        private string mId;
        [JsonProperty("name")]
        private string mName;
        [JsonProperty("description")]
        private string mDescription;
        [JsonProperty("icon_id")]
        private int mIconId;
        [JsonProperty("score")]
        private long mScore;

        public string Id { get { return mId; } }

        public string Name { get { return mName; } }

        public string Description { get { return mDescription; } }

        public int IconId { get { return mIconId; } }

        public long Score { get { return mScore; } }
    }

    public class ClanInfoAdvanced : ClanInfo
    {
        [JsonProperty("members")]
        private List<MemberInfo> mMembers;

        public ReadOnlyCollection<MemberInfo> MemberList
        {
            // Null when the JSON had no member list; otherwise a read-only view over the same
            // list, not a copy.
            get { return mMembers == null ? null : mMembers.AsReadOnly(); }
        }

        /// <summary>
        /// Null entries are skipped and a missing list counts as 0.
        /// </summary>
        public int GetTotalOnlinePlayerCount()
        {
            int count = 0;
            if (mMembers != null)
            {
                for (int i = 0; i < mMembers.Count; i++)
                {
                    if (mMembers[i] != null && mMembers[i].IsOnline)
                        count++;
                }
            }
            return count;
        }

        public bool IsPlayerIdExistInClan(string inPlayerId)
        {
            // False for a null or empty id or a missing list; ids compare by exact, case-sensitive
            // string equality.
            return !string.IsNullOrEmpty(inPlayerId) && mMembers != null && mMembers.Exists(x => x != null && x.ID == inPlayerId);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class MemberInfo
    {
        [JsonProperty("player_id")]
        private string mId;
        [JsonProperty("name")]
        private string mName;
        /// <summary>
        /// Kept as a plain int, not the Role enum.
        /// </summary>
        [JsonProperty("role")]
        private int mRole;
        [JsonProperty("score")]
        private long mScore;
        [JsonProperty("joined_on")]
        private long mJoinedOn;
        [JsonProperty("is_online")]
        private bool mIsOnline;

        public string ID { get { return mId; } }

        public string Name { get { return mName; } }

        public int Role { get { return mRole; } }

        public long Score { get { return mScore; } }

        public long JoinedOn { get { return mJoinedOn; } }

        public bool IsOnline { get { return mIsOnline; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ClanStatus
    {
        [JsonProperty("clan_hash")]
        private string mClanHash;
        [JsonProperty("player_id")]
        private string mPlayerId;

        /// <summary>
        /// The parameterless constructor leaves both fields for the deserializer; the other sets
        /// them directly.
        /// </summary>
        public ClanStatus()
        {
        }

        public ClanStatus(string inClanHash, string inPlayerId)
        {
            mClanHash = inClanHash;
            mPlayerId = inPlayerId;
        }

        public string ClanHash { get { return mClanHash; } }

        public string PlayerID { get { return mPlayerId; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ClanAcknowledgement
    {
        [JsonProperty("clan_id")]
        private string mClanId;
        [JsonProperty("player_id")]
        private string mPlayerId;
        /// <summary>
        /// Newtonsoft reads this from a number or an enum name; a missing status leaves ePending
        /// (0).
        /// </summary>
        [JsonProperty("status")]
        private ClanApprovalStatus mStatus;

        public string ClanID { get { return mClanId; } }

        public string PlayerID { get { return mPlayerId; } }

        public ClanApprovalStatus Status { get { return mStatus; } }
    }
}
