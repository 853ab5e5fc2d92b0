/*
 * Tournament and leaderboard records read from server JSON, plus a reward entry that can also be
 * built in code. TournamentDetails holds the full state of one tournament, TournamentBasicDetails
 * only its id and template, and GeneralLeaderboard one ranked row. Each exposes its private JSON
 * fields through getters only, so parsed values do not change afterwards. The two classes with
 * extra constructors also keep a public parameterless one, which Newtonsoft uses when present.
 */
using Newtonsoft.Json;
using Remy;

namespace ZaldaLia.ClanSystem
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TournamentDetails
    {
        [JsonProperty("tournament_id")]
        private string mTournamentId;
        [JsonProperty("template_id")]
        private int mTemplateId;
        [JsonProperty("tournament_type")]
        private TournamentType mTournamentType;
        [JsonProperty("expired")]
        private bool mExpired;
        [JsonProperty("unlock_time")]
        private long mUnlockTime;
        /// <summary>
        /// Duration is an int here, while the create request sends a long, so a duration beyond int
        /// range would not fit this field.
        /// </summary>
        [JsonProperty("duration")]
        private int mDuration;
        [JsonProperty("score")]
        private long mScore;
        [JsonProperty("target")]
        private long mTarget;

        public string TournamentID { get { return mTournamentId; } }

        public int TournamentTemplateID { get { return mTemplateId; } }

        public TournamentType TournamentType { get { return mTournamentType; } }

        public bool Expired { get { return mExpired; } }

        public long UnlockTime { get { return mUnlockTime; } }

        public int Duration { get { return mDuration; } }

        public long Score { get { return mScore; } }

        public long Target { get { return mTarget; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TournamentBasicDetails
    {
        [JsonProperty("tournament_id")]
        private string mTournamentId;
        [JsonProperty("template_id")]
        private int mTemplateId;

        public string TournamentID { get { return mTournamentId; } }

        public int TemplateID { get { return mTemplateId; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class GeneralLeaderboard
    {
        [JsonProperty("id")]
        private string mId;
        [JsonProperty("name")]
        private string mName;
        [JsonProperty("clan_id")]
        private string mClanId;
        [JsonProperty("icon_id")]
        private int mIconId;
        [JsonProperty("score")]
        private long mScore;
        [JsonProperty("level")]
        private int mLevel;
        /// <summary>
        /// Only the JSON reader sets this flag.
        /// </summary>
        [JsonProperty("reward_claimed")]
        private bool mRewardClaimed;

        public GeneralLeaderboard()
        {
        }

        /// <summary>
        /// mRewardClaimed is not a parameter, so an entry built in code always reports
        /// RewardClaimed as false.
        /// </summary>
        public GeneralLeaderboard(string inId, string inName, string inClanId, int inIconId, long inScore, int inLevel)
        {
            mId = inId;
            mName = inName;
            mClanId = inClanId;
            mIconId = inIconId;
            mScore = inScore;
            mLevel = inLevel;
        }

        public string ID { get { return mId; } }

        public string Name { get { return mName; } }

        public string ClanID { get { return mClanId; } }

        public int IconId { get { return mIconId; } }

        public long Score { get { return mScore; } }

        public int Level { get { return mLevel; } }

        public bool RewardClaimed { get { return mRewardClaimed; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TournamentReward
    {
        /// <summary>
        /// By default Newtonsoft reads and writes this enum as its number, so the server's numbers
        /// must match the enum values.
        /// </summary>
        [JsonProperty("reward_type")]
        private AppleWatchRewardType mRewardType;
        [JsonProperty("count")]
        private int mCount;

        public TournamentReward()
        {
        }

        public TournamentReward(AppleWatchRewardType inRewardType, int inCount)
        {
            mRewardType = inRewardType;
            mCount = inCount;
        }

        public AppleWatchRewardType RewardType { get { return mRewardType; } }

        public int Count { get { return mCount; } }
    }
}
