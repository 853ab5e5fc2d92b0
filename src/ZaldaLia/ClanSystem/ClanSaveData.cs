/*
 * Holds the clan state kept between sessions and the contract for storing and loading it. The
 * state is the clan and player ids, one request id and the clan ids asked to join. Only the four
 * fields marked JsonProperty are written, and the empty constructor lets the JSON reader fill the
 * private fields.
 */
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    public interface IClanDataHandler
    {
        void Save(ClanSaveData inData);

        ClanSaveData Load();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ClanSaveData
    {
        [JsonProperty("clan_id")]
        private string mClanId;
        [JsonProperty("player_id")]
        private string mPlayerId;
        [JsonProperty("request_id")]
        private string mRequestId;
        [JsonProperty("requested_clan_ids")]
        private string[] mRequestedClanIds;

        public ClanSaveData()
        {
        }

        public ClanSaveData(string inClanId, string inPlayerId, string inRequestId, string[] inRequestedClanIds)
        {
            ChangeDetails(inClanId, inPlayerId, inRequestId, inRequestedClanIds);
        }

        public void ChangeDetails(string inClanId, string inPlayerId, string inRequestId, string[] inRequestedClanIds)
        {
            mClanId = inClanId;
            mPlayerId = inPlayerId;
            mRequestId = inRequestId;
            // The array is stored by reference, not copied, so later changes to the caller's
            // array, or to the one RequestedClanIds returns, alter this saved data too.
            mRequestedClanIds = inRequestedClanIds;
        }

        public string ClanId { get { return mClanId; } }

        public string PlayerId { get { return mPlayerId; } }

        public string RequestId { get { return mRequestId; } }

        public string[] RequestedClanIds { get { return mRequestedClanIds; } }
    }
}
