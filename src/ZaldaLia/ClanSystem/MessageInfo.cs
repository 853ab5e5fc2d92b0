/*
 * A chat message as parsed from server JSON, with read-only getters and a value equality test. All
 * eight fields are filled only by the JSON reader, so a parsed message does not change afterwards.
 */
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MessageInfo
    {
        [JsonProperty("message_id")]
        private string mMessageId;
        [JsonProperty("sender_id")]
        private string mSenderId;
        [JsonProperty("sender_name")]
        private string mSenderName;
        [JsonProperty("message_type")]
        private ChatMessageType mMessageType;
        [JsonProperty("message")]
        private string mMessage;
        [JsonProperty("value")]
        private int mValue;
        [JsonProperty("time_stamp")]
        private long mTimeStamp;
        [JsonProperty("delete_after")]
        private long mDeleteAfterTimeStamp;

        public string MessageID { get { return mMessageId; } }

        public string SenderID { get { return mSenderId; } }

        public string SenderName { get { return mSenderName; } }

        public ChatMessageType MessageType { get { return mMessageType; } }

        public string Message { get { return mMessage; } }

        public int Value { get { return mValue; } }

        public long TimeStamp { get { return mTimeStamp; } }

        public long DeleteAfterTimeStamp { get { return mDeleteAfterTimeStamp; } }

        /// <summary>
        /// Compares all eight fields by value. Two nulls are equal, while a null against a non-null
        /// is not. Strings compare by content, so two copies of the same message parsed separately
        /// match.
        /// </summary>
        public static bool EqualsTo(MessageInfo inFirst, MessageInfo inSecond)
        {
            if (inFirst == null || inSecond == null)
                return inFirst == inSecond;
            return inFirst.mMessageId == inSecond.mMessageId && inFirst.mSenderId == inSecond.mSenderId
                && inFirst.mSenderName == inSecond.mSenderName && inFirst.mMessageType == inSecond.mMessageType
                && inFirst.mMessage == inSecond.mMessage && inFirst.mValue == inSecond.mValue
                && inFirst.mTimeStamp == inSecond.mTimeStamp && inFirst.mDeleteAfterTimeStamp == inSecond.mDeleteAfterTimeStamp;
        }
    }
}
