/*
 * Base of every server reply: a status code, plus a generic wrapper that reads the typed payload
 * from the message_data key.
 */
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerBasicData
    {
        [JsonProperty("status")]
        private ServerStatusCode mStatus;

        public ServerBasicData()
        {
        }

        public ServerBasicData(ServerStatusCode inStatus)
        {
            mStatus = inStatus;
        }

        public ServerStatusCode Status
        {
            get { return mStatus; }
        }
    }

    /// <summary>
    /// The constraint on T means every payload carries a status. Data is null when the reply lacks
    /// message_data.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerResponse<T> where T : ServerBasicData
    {
        [JsonProperty("message_data")]
        private T mData;

        public T Data
        {
            get { return mData; }
        }
    }
}
