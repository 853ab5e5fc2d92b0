/*
 * Runs a Unity singleton that sends clan, chat, tournament and leaderboard calls to one server
 * through a queue of typed requests, and keeps the local clan state that their replies update.
 * Public methods build a request data object, wrap it with a callback in a ClientRequest and add
 * it to mClientRequests. Update starts at most one waiting request per frame through APICall,
 * which posts a form, optionally gunzips and then deserializes the reply, and sets the request's
 * status. On a later frame Update runs the callback and drops the request. Initialize must run
 * after Awake, so that settings, the data handler and the saved clan record all exist.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Networking;

namespace ZaldaLia.ClanSystem
{
    public class ClanManager : MonoBehaviour
    {
        /// <summary>
        /// Untyped view of a queued request, so one list can hold requests whose replies parse into
        /// different ServerBasicData types; Update, APICall and AddRequestToQueue use only these
        /// members.
        /// </summary>
        private interface IClientRequest
        {
            ServerMessageType Endpoint { get; }

            /// <summary>
            /// Status is the only writable member: AddRequestToQueue, APICall, Update and
            /// FailPausedRequests move it between waiting, paused, processing, success and failed.
            /// </summary>
            RequestStatus Status { get; set; }

            ClientRequestData RequestData { get; }

            ServerStatusCode StatusCode { get; }

            string CompressionFormat { get; }

            void Deserialize(string s);

            string Serialize();

            void ResponseCallback();

            /// <summary>
            /// Non-null only when the parsed response data itself implements ISessionToken; Update
            /// adopts it as the bearer token for all later calls.
            /// </summary>
            ISessionToken Token { get; }
        }
        public class NNDebug{
            public static void Log(string inMessage){
            }
            public static void LogError(string inMessage){
            }
            public static void LogWarning(string inMessage){
            }
            public static void Log(byte[] inByteMessage,string inMessage = ""){
            }
        }
        /// <summary>
        /// One call's endpoint, payload and callback, plus the parsed ServerResponse&lt;T&gt; once
        /// APICall has run; T fixes both the type the JSON reply is parsed into and the type handed
        /// to the callback.
        /// </summary>
        private class ClientRequest<T> : IClientRequest where T : ServerBasicData
        {
            private RequestStatus mStatus;
            private ClientRequestData mClientRequestData;
            private IJsonWrapper mJsonWrapper;
            private Action<RequestStatus, T> mResponseCallback;
            private ServerMessageType mEndpoint;
            /// <summary>
            /// Stays null for transport errors and empty bodies, so the callback then receives null
            /// data.
            /// </summary>
            private ServerResponse<T> mServerResponse;
            private string mCompressionFormat;

            public ClientRequest(ServerMessageType inEndpoint, string inCompressionFormat, ClientRequestData inCustomData, IJsonWrapper inJsonWrapper, Action<RequestStatus, T> inCallback)
            {
                mEndpoint = inEndpoint;
                mClientRequestData = inCustomData;
                // Every request starts as waiting so that a later Update can start it, unless
                // AddRequestToQueue pauses it first.
                mStatus = RequestStatus.eWaiting;
                mJsonWrapper = inJsonWrapper;
                mResponseCallback = inCallback;
                mCompressionFormat = inCompressionFormat;
            }

            public string CompressionFormat
            {
                get { return mCompressionFormat; }
            }

            public ServerMessageType Endpoint { get { return mEndpoint; } }

            public ISessionToken Token
            {
                get
                {
                    // The 'as' cast gives null for data types that don't implement ISessionToken,
                    // so only replies of such a type can replace the token.
                    if (mServerResponse == null)
                        return null;
                    return mServerResponse.Data as ISessionToken;
                }
            }
            public ClientRequestData RequestData { get { return mClientRequestData; } }
            
            public RequestStatus Status { get { return mStatus; } set { mStatus = value; } }

            /// <summary>
            /// A missing response or missing data reads as eError, which APICall doesn't treat as a
            /// token failure, so that reply still ends as success.
            /// </summary>
            public ServerStatusCode StatusCode
            {
                get
                {
                    if (mServerResponse != null && mServerResponse.Data != null)
                        return mServerResponse.Data.Status;
                    return ServerStatusCode.eError;
                }
            }

            public string Serialize()
            {
                return mJsonWrapper.Serialize(mClientRequestData);
            }

            public void Deserialize(string s)
            {
                // Replaces any earlier parse; the whole reply, not just its data, is parsed as
                // ServerResponse<T>.
                mServerResponse = mJsonWrapper.Deserialize<ServerResponse<T>>(s);
            }

            /// <summary>
            /// Hands over the status Update or FailPausedRequests left behind. A request that got a
            /// token error, was paused and then failed along with a failed refresh still carries
            /// the data parsed from that error reply.
            /// </summary>
            public void ResponseCallback()
            {
                if (mResponseCallback != null)
                    mResponseCallback(mStatus, mServerResponse == null ? null : mServerResponse.Data);
            }
        }
        /// <summary>
        /// Envelope that APICall serializes into the 'data' form field: the caller's message under
        /// 'message_data' and the shared common data under 'common', with the JsonProperty
        /// attributes naming the keys.
        /// </summary>
        private class RequestFormater
        {
            [JsonProperty("common")]
            private ZaldaLiaCommonData mCommonData;
            [JsonProperty("message_data")]
            private ClientRequestData mRequestData;

            public RequestFormater(ClientRequestData inRequestData, ZaldaLiaCommonData inCommonData)
            {
                mCommonData = inCommonData;
                mRequestData = inRequestData;
            }
        }
            /// <summary>
            /// Remembers the chat hash from the last unfiltered first-page fetch and the message
            /// count it covered. GetMessages sends that hash only for a request of no more messages
            /// than this count, and serves the page from the cache when the reply says the hash is
            /// unchanged.
            /// </summary>
            private class ChatHashDetails
            {
                private string mChatHash = null;
                private int mSearchCount = 0;

                public ChatHashDetails(string inChatHash, int inSearchCount)
                {
                    mChatHash = inChatHash;
                    mSearchCount = inSearchCount;
                }

                public int SearchCount
                {
                    get { return mSearchCount; }
                }

                public string ChatHash
                {
                    get { return mChatHash; }
                }

                public void UpdateDetails(string inChatHash, int inSearchCount)
                {
                    mChatHash = inChatHash;
                    mSearchCount = inSearchCount;
                }
            }
        public delegate void ClanEvent();

        public delegate void MessageUpdate(MessageInfo info);
        /// <summary>
        /// Assigned by Awake, and also by Instance when no manager exists yet.
        /// </summary>
        static ClanManager mInstance = null;
        public event ClanEvent OnMemberInvalid;
        public event ClanEvent OnJoinRequestAccepted;
        public event MessageUpdate OnMessageUpdateRecieved;
        public event MessageUpdate OnMessageDeleted;
        private ICompression mCompression = null;
        private ZaldaLiaCommonData mInternalCommonDataFetcher = null;
        private IJsonWrapper mJsonWrapper = null;
        private ZaldaLiaClanSetting mSettings;
        /// <summary>
        /// Request queue. Update scans it from the end, so the newest waiting request is started
        /// first, and RemoveAt during the scan never shifts an index still to be visited.
        /// </summary>
        private List<IClientRequest> mClientRequests = new List<IClientRequest>();
        /// <summary>
        /// Starts with no hash and a count of 0, so the first GetMessages sends no hash and any
        /// count of zero or more replaces it.
        /// </summary>
        private ClanManager.ChatHashDetails mChatHashDetails = new ClanManager.ChatHashDetails(null, 0);
        private BadWordFilter mBadWordFilter = new BadWordFilter();

        /// <summary>
        /// Bearer token sent with every call; APICall sends a fixed word instead while this is
        /// null.
        /// </summary>
        private ISessionToken mSessionToken = null;
        private ClanStatus mClanStatus = null;
        IClanDataHandler mClanDataHandler = null;
        /// <summary>
        /// Persisted through mClanDataHandler. A saved ClanId together with a PlayerId makes the
        /// player a member, while RequestId and RequestedClanIds track pending join requests.
        /// </summary>
        private ClanSaveData mClanSavedData = null;
        private ClanInfoAdvanced mCurrentClanInfo = null;
        /// <summary>
        /// Chat cache built by GetMessages from unfiltered first pages; join, acknowledgement and
        /// leave callbacks set it to null so messages from an earlier clan state aren't served.
        /// </summary>
        private List<MessageInfo> mCachedMessages = null;

        /// <summary>
        /// When non-empty, APICall posts here instead of to the base address in the settings.
        /// </summary>
        private string mServerAddress = null;

        

        /// <summary>
        /// Each of these four wrappers raises its event only when a handler is attached, so a null
        /// delegate is never invoked.
        /// </summary>
        void MessageUpdateRecieved(MessageInfo inMessageInfo)
        {
            if (OnMessageUpdateRecieved != null)
                OnMessageUpdateRecieved(inMessageInfo);
        }

        void JoinRequestAccepted()
        {
            if (OnJoinRequestAccepted != null)
                OnJoinRequestAccepted();
        }

        void MemberInvalid()
        {
            if (OnMemberInvalid != null)
                OnMemberInvalid();
        }

        void MessageDeleted(MessageInfo inMessageInfo)
        {
            if (OnMessageDeleted != null)
                OnMessageDeleted(inMessageInfo);
        }

        /// <summary>
        /// Reads the settings asset that Awake loads, so it needs Awake to have run.
        /// </summary>
        public int SearchCount
        {
            get { return mSettings.SearchCount; }
        }

        /// <summary>
        /// Creates a GameObject carrying a ClanManager when none exists. AddComponent runs Awake at
        /// once, which sets mInstance to the same component and keeps the object across scene
        /// loads.
        /// </summary>
        public static ClanManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject clanSystemObj = new GameObject("ClanManager");
                    mInstance = clanSystemObj.AddComponent<ClanManager>();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Falls back to eNone when the player isn't a member or isn't in the loaded member list,
        /// for example before GetCurrentClanDetails has filled mCurrentClanInfo.
        /// </summary>
        public Role CurrentRole
        {
            get
            {
                Role role = Role.eNone;
                MemberInfo mInfo = CurrentPlayerInfo;

                if (mInfo != null)
                    role = (Role)mInfo.Role;

                return role;
            }
        }

        /// <summary>
        /// Null unless a saved player id exists and the current clan's member list contains it.
        /// </summary>
        public MemberInfo CurrentPlayerInfo
        {
            get
            {
                MemberInfo mInfo = null;
                if(IsMemberOfClan)
                {
                    MemberInfo member = GetMemberInfoById(PlayerID);

                    if (member != null)
                            mInfo = member;
                }

                return mInfo;
            }
        }

        /// <summary>
        /// A DeleteAfterTimeStamp of 0 means the message never expires; any other value at or below
        /// the server time counts as expired. For example, 1000 against a server time of 1000 is
        /// expired, and 1001 is not.
        /// </summary>
        private bool IsAnyOfCachedChatMessageExpired(long inCurrentServerTimesStamp)
        {
            bool isChatMessageExpired = false;
            if(mCachedMessages!=null)
            {
                for(int i=0;i<mCachedMessages.Count;i++)
                {
                    if(mCachedMessages[i].DeleteAfterTimeStamp!=0 && mCachedMessages[i].DeleteAfterTimeStamp <=inCurrentServerTimesStamp)
                    {
                        isChatMessageExpired = true;
                        break;
                    }
                }
            }

            return isChatMessageExpired;
        }

        /// <summary>
        /// Walking backwards keeps RemoveAt from skipping the element that slides into index i. For
        /// example, a cache [A expired, B, C expired] returns [C, A] and leaves [B].
        /// </summary>
        private List<MessageInfo> DeleteExpiredCachedMessages(long inCurrentServerTimesStamp)
        {
            List<MessageInfo> deletedMessages = new List<MessageInfo>();
            if (mCachedMessages != null)
            {
                // We want to send a reverse list
                for (int i = mCachedMessages.Count - 1; i >= 0; i--)
                {
                    if (mCachedMessages[i].DeleteAfterTimeStamp != 0 && mCachedMessages[i].DeleteAfterTimeStamp <= inCurrentServerTimesStamp)
                    {
                        deletedMessages.Add(mCachedMessages[i]);
                        mCachedMessages.RemoveAt(i);
                    }
                }
            }

            return deletedMessages;
        }

        /// <summary>
        /// Clears all clan state and then passes the now-null record straight to the handler,
        /// unlike SaveData, which skips null; the message cache is left as it is.
        /// </summary>
        void ClearCurrentClanData()
        {
            mClanStatus = null;
            mCurrentClanInfo = null;
            mClanSavedData = null;
            mChatHashDetails.UpdateDetails(null, 0);
            mClanDataHandler.Save(mClanSavedData);
        }

        /// <summary>
        /// Returns a copy, so callers can't change the cache through it; null when nothing is
        /// cached.
        /// </summary>
        public MessageInfo[] CachedMessages
        {
            get { return mCachedMessages == null ? null : mCachedMessages.ToArray(); }
        }

        /// <summary>
        /// Membership needs only a saved player id (which in turn needs a saved clan id), not
        /// fetched clan details.
        /// </summary>
        public bool IsMemberOfClan
        {
            get {
                return !string.IsNullOrEmpty(PlayerID);
            }
        }


        /// <summary>
        /// Returns the saved player id only while a clan id is also saved, so a record that holds
        /// just a pending join request gives null.
        /// </summary>
        public string PlayerID
        {
            get
            {
                if (mClanSavedData != null)
                {
                    if (!string.IsNullOrEmpty(ClanID))
                        return mClanSavedData.PlayerId;
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Clan hash from the last details reply; GetCurrentClanDetails sends it with the clan and
        /// player ids.
        /// </summary>
        string ClanHash
        {
            get
            {
                if (mClanStatus != null)
                    return mClanStatus.ClanHash;
                return null;
            }
        }

        public string ClanID
        {
            get
            {
                if (mClanSavedData != null)
                    return mClanSavedData.ClanId;
                return null;
            }
        }

        public string ClanName
        {
            get
            {
                if(mCurrentClanInfo!=null)
                {
                    return mCurrentClanInfo.Name;
                }
                return null;
            }
        }

        public string ClanDescription
        {
            get
            {
                if (mCurrentClanInfo != null)
                {
                    return mCurrentClanInfo.Description;
                }
                return null;
            }
        }

        /// <summary>
        /// Need to call right when Application initilizes i.e Awake
        /// </summary> 
        public void Initialize(IClanDataHandler inHandler, ZaldaLiaCommonData inCommonData, string inServerAddress)
        {
            // Loads the saved record first so that PlayerID and ClanID are ready, then asks for
            // the current clan's details, which queues nothing when the record shows no
            // membership.
            mServerAddress = inServerAddress;
            mClanDataHandler = inHandler;
            mClanSavedData = mClanDataHandler.Load();
            mInternalCommonDataFetcher = inCommonData;
            GetCurrentClanDetails(null);
        }

        /// <summary>
        /// Loads the settings and creates the compression and JSON helpers that APICall and every
        /// request depend on. DontDestroyOnLoad keeps the queue and the coroutines running on this
        /// component alive across scene changes.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            mSettings = Resources.Load<ZaldaLiaClanSetting>("ZaldaLiaClanSetting");
            mInstance = this.gameObject.GetComponent<ClanManager>();
            mCompression = new GZip();
            mJsonWrapper = new JsonWrapper();
        }

        /// <summary>
        /// Linear search over a copy of MemberList that returns the first match; gives null for an
        /// empty id, missing clan info or no match.
        /// </summary>
        public MemberInfo GetMemberInfoById(string inId)
        {
            MemberInfo mInfo = null;

            if (!string.IsNullOrEmpty(inId) && mCurrentClanInfo != null && mCurrentClanInfo.MemberList != null)
            {
                List<MemberInfo> memberList = mCurrentClanInfo.MemberList.ToList<MemberInfo>();
                for (int i = 0; i < memberList.Count; i++)
                {
                    if (memberList[i] != null && memberList[i].ID == inId)
                    {
                        mInfo = memberList[i];
                        break;
                    }
                }
            }

            return mInfo;
        }

        /// <summary>
        /// Skips a null record, so after ClearCurrentClanData has saved null, nothing further is
        /// written until a new record exists.
        /// </summary>
        public void SaveData()
        {
            if (mClanDataHandler == null)
                NNDebug.LogWarning("No Data Handler provided for Clan System");
            else
            {
                if (mClanSavedData != null)
                    mClanDataHandler.Save(mClanSavedData);
            }
        }

        /// <summary>
        /// Persists the record on quit and each time the app goes into pause.
        /// </summary>
        void OnApplicationQuit()
        {
            SaveData();
        }

        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
                SaveData();
        }

        /// <summary>
        /// Zero unless the player is a member and clan details are loaded; the count itself comes
        /// from ClanInfoAdvanced.
        /// </summary>
        public int GetTotalOnlinePlayerCount()
        {
            int onlineCount = 0;

            if (IsMemberOfClan)
            {
                if (mCurrentClanInfo != null)
                {
                    onlineCount = mCurrentClanInfo.GetTotalOnlinePlayerCount();
                }
            }

            return onlineCount;
        }

        public ClanInfoAdvanced CurrentClan
        {
            get { return mCurrentClanInfo; }
        }

        /// <summary>
        /// While a refresh is queued, every new request is paused, and a second refresh is not
        /// added, because requestAdded is true and its endpoint is eRefreshToken. A refresh
        /// arriving when none is queued pauses everything already queued and is added. Example:
        /// queue [A waiting], refresh R added gives [A paused, R]; then B added gives [A, R, B
        /// paused].
        /// </summary>
        void AddRequestToQueue(IClientRequest inRequest)
        {
            if (inRequest != null)
            {
                bool requestAdded = false;
                //Search request queue if any request is refreshing token, if its refreshing pause the request
                if (mClientRequests.Exists(x => x.Endpoint == ServerMessageType.eRefreshToken))
                {
                    inRequest.Status = RequestStatus.ePaused;
                    requestAdded = true;
                }
                else if (inRequest.Endpoint == ServerMessageType.eRefreshToken) // If Request is refresh token , pause remaining request
                {
                    // Pausing a request that is already processing discards its pending result,
                    // since APICall writes a status only if it still reads eProcessing after the
                    // response; a successful refresh later sets it back to waiting, so it is sent
                    // again.
                    for (int i = mClientRequests.Count - 1; i >= 0; i--)
                    {
                        mClientRequests[i].Status = RequestStatus.ePaused;
                    }
                }

                if (!requestAdded || inRequest.Endpoint != ServerMessageType.eRefreshToken)
                    mClientRequests.Add(inRequest);
            }
        }

        /// <summary>
        /// StartCoroutine runs this body up to the yield at once, so the callback executes inside
        /// Update before RemoveAt. Requests it queues are appended past index i and don't disturb
        /// the backward scan.
        /// </summary>
        IEnumerator ExecuteResponseCallback(IClientRequest inRequest)
        {
            if (inRequest != null)
                inRequest.ResponseCallback();
            yield return null;
        }

        /// <summary>
        /// Walks the queue from the newest entry and starts APICall only for the first waiting
        /// request it meets, so at most one new HTTP call begins per frame. The same pass resolves
        /// finished entries: success or failure runs the callback and removes the entry, and
        /// suspended entries are removed without a callback.
        /// </summary>
        public void Update()
        {
            bool activeRequestPresent = false;
            for (int i = mClientRequests.Count - 1; i >= 0; i--)
            {
                if (!activeRequestPresent && mClientRequests[i].Status == RequestStatus.eWaiting)
                {
                    activeRequestPresent = true;
                    // APICall marks the request as processing before its first yield, so the next
                    // frame won't start it again.
                    StartCoroutine(APICall(mClientRequests[i]));
                }

                if (mClientRequests[i].Status == RequestStatus.eSuccess)
                {
                    //Received token belongs to the last executed response, set its token as current token
                    if (mClientRequests[i].Token != null)
                    {
                        // A token on any successful reply becomes the current token and returns
                        // every paused request to waiting, so each is resent with the new token.
                        mSessionToken = mClientRequests[i].Token;
                        NNDebug.Log("token refreshed");
                        for (int j = mClientRequests.Count - 1; j >= 0; j--)
                        {
                            if (j != i && mClientRequests[j].Status == RequestStatus.ePaused)
                                mClientRequests[j].Status = RequestStatus.eWaiting;
                        }
                    }
                    else if (mClientRequests[i].Endpoint == ServerMessageType.eRefreshToken)
                        FailPausedRequests(i);
                    // When a refresh reply carries no token, the branch above fails every paused
                    // request. Those below index i are resolved later in this pass, and those
                    // above it on the next frame.
                    StartCoroutine(ExecuteResponseCallback(mClientRequests[i]));
                    mClientRequests.RemoveAt(i);

                }
                else if (mClientRequests[i].Status == RequestStatus.eFailed)
                {
                    // A failed refresh fails every paused request too, so none stays paused; their
                    // callbacks get eFailed.
                    if (mClientRequests[i].Endpoint == ServerMessageType.eRefreshToken)
                        FailPausedRequests(i);
                    StartCoroutine(ExecuteResponseCallback(mClientRequests[i]));
                    mClientRequests.RemoveAt(i);
                }
                else if (mClientRequests[i].Status == RequestStatus.eSuspended)
                    mClientRequests.RemoveAt(i);

            }
        }


        /// <summary>
        /// Skips the refresh request's own index; indices stay valid because this loop removes
        /// nothing.
        /// </summary>
        private void FailPausedRequests(int inExcludeIndex)
        {
            for (int j = mClientRequests.Count - 1; j >= 0; j--)
            {
                if (j != inExcludeIndex && mClientRequests[j].Status == RequestStatus.ePaused)
                    mClientRequests[j].Status = RequestStatus.eFailed;
            }
        }

        /// <summary>
        /// Null when the member list isn't loaded or lacks the player; the message-modification
        /// requests then send a null name.
        /// </summary>
        private string GetCurrentPlayerName()
        {
            MemberInfo member = GetMemberInfoById(PlayerID);
            return member == null ? null : member.Name;
        }

        /// <summary>
        /// A clan counts as already requested only while a request id is saved; with no RequestId
        /// the id list is ignored. string.Equals compares ordinally and case-sensitively.
        /// </summary>
        bool IsAlreadyRequestedToJoinForClan(string inClanId)
        {
            bool alreadyRequested = false;
            if (mClanSavedData != null && !string.IsNullOrEmpty(mClanSavedData.RequestId) && mClanSavedData.RequestedClanIds != null)
            {
                for (int i = 0; i < mClanSavedData.RequestedClanIds.Length; i++)
                {
                    if (string.Equals(inClanId, mClanSavedData.RequestedClanIds[i]))
                    {
                        alreadyRequested = true;
                        break;
                    }
                }
            }
            return alreadyRequested;
        }

        /// <summary>
        /// Returns whatever SetCompression gives for this format on the common data passed to
        /// Initialize, so Initialize must have run.
        /// </summary>
        ZaldaLiaCommonData GetCommonData(string compressionFormat)
        {
            return mInternalCommonDataFetcher.SetCompression(compressionFormat);
        }

        /// <summary>
        /// Posts one request as a form, with the numeric endpoint in 'message_type' and the JSON
        /// envelope in 'data'. After the response it writes a status only if the request is still
        /// processing, so a pause applied while the call was in flight takes precedence. A
        /// transport error fails the request and an empty body succeeds with no data. An
        /// invalid-token or expired-session reply leaves the status unchanged and calls
        /// RefreshToken instead.
        /// </summary>
        IEnumerator APICall(IClientRequest inRequest)
        {
            inRequest.Status = RequestStatus.eProcessing;
            WWWForm formdata = new WWWForm();
            // Convert.ToInt32 sends the enum's numeric value rather than its name.
            formdata.AddField("message_type", System.Convert.ToInt32(inRequest.Endpoint));
            string compressionFormat = inRequest.CompressionFormat;
            // Common data is fetched per call with this request's compression format, which is gz
            // or null.
            formdata.AddField("data", mJsonWrapper.Serialize(new RequestFormater(inRequest.RequestData, GetCommonData(compressionFormat))));
            string serverAddress;
            if (string.IsNullOrEmpty(mServerAddress))
                serverAddress = mSettings.ServerBaseAdress;
            else
                serverAddress = mServerAddress;

            UnityWebRequest httpRequest = UnityWebRequest.Post(serverAddress, formdata);
            httpRequest.method = "POST";
            NNDebug.Log(formdata.data, serverAddress + "?");

            // Every call carries a Bearer header; with no token yet, the fixed word invalid is
            // sent as its value.
            if (mSessionToken != null)
            {
                string token = mSessionToken.Token;
                httpRequest.SetRequestHeader("Authorization", "Bearer " + token);
            }
            else
            {
                httpRequest.SetRequestHeader("Authorization", "Bearer " + "invalid");
            }

            // The timeout is in seconds, taken from settings; a timeout shows up as
            // httpRequest.error and fails the request.
            httpRequest.timeout = mSettings.TimeOut;

            yield return httpRequest.SendWebRequest();
            //Check here if http request is suspended or not responded 
            if (inRequest.Status == RequestStatus.eProcessing)
            {
                if (!string.IsNullOrEmpty(httpRequest.error))
                {
                    NNDebug.Log(httpRequest.error);
                    inRequest.Status = RequestStatus.eFailed;
                }
                else
                {
                    string message = httpRequest.downloadHandler.text;
                    NNDebug.Log("Raw data recieved " + message);
                    // When a format was set, the text view is discarded and the raw bytes are
                    // decompressed and decoded as UTF-8.
                    if (!string.IsNullOrEmpty(inRequest.CompressionFormat))
                    {
                        message = Encoding.UTF8.GetString(mCompression.Decompress(httpRequest.downloadHandler.data));
                        NNDebug.Log("data " + message);
                    }
                    
                    if (!string.IsNullOrEmpty(message))
                    {
                        inRequest.Deserialize(message);

                        // Token failures come from the parsed body's status code, not from the
                        // HTTP layer.
                        if ((inRequest.StatusCode == ServerStatusCode.eInvalidToken ||
                           inRequest.StatusCode == ServerStatusCode.eSessionExpired))
                        {
                            NNDebug.Log("Refreshing token");
                            RefreshToken();
                        }
                        else
                        {
                            //Successfully parsed the message , removing it from queue
                            inRequest.Status = RequestStatus.eSuccess;
                        }
                    }
                    else
                    {
                        // An empty body still counts as success, and the callback then gets null
                        // data.
                        inRequest.Status = RequestStatus.eSuccess;
                    }
                }
            }
        }

        /// <summary>
        /// Returns gz when the settings mark responses as compressed, else null. APICall treats any
        /// non-empty format as the signal to decompress the reply.
        /// </summary>
        private string GetCompressionFormat()
        {
            string compressionFormat = null;
            if (mSettings.IsServerResponseCompressed)
                compressionFormat = "gz";

            return compressionFormat;
        }
        /// <summary>
        /// returns All Clan Details according to Query result
        /// </summary>
        public void SearchClans(Action<RequestStatus, ServerResponseClanSearch> inCallback, int inPageNo,
            string inName = null, string inID = null, string inCountry = null, ClanType inType = ClanType.eNone, int inSearchCount = 0, long inScore = 0)
        {
            NNDebug.Log("-----------------SearchClans------------------");
            // A search count of 0 means the default count from settings.
            if (inSearchCount == 0)
                inSearchCount = mSettings.SearchCount;
            ClientRequestClanSearch request = new ClientRequestClanSearch(inName, inID, inCountry, (int)inType, inSearchCount, inPageNo,inScore);
            ServerMessageType endpoint = ServerMessageType.eSearchClan;
            // The caller's callback is passed straight through, so a search changes no local
            // state.
            IClientRequest req1 = new ClientRequest<ServerResponseClanSearch>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
            AddRequestToQueue(req1);
        }
        public void JoinClan(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inUserName, string inClanID, long inScore, string inMessage = null)
        {
            // Members get eUnAuthorized, and non-members who already asked this clan get
            // eAlreadyRequestedToJoin. Both replies come at once, with eSuccess and no server
            // call.
            if (!IsMemberOfClan)
            {
                if (IsAlreadyRequestedToJoinForClan(inClanID))
                {
                    inCallback(RequestStatus.eSuccess, new ServerResponseClanDetails(null, null, null, null, ServerStatusCode.eAlreadyRequestedToJoin));
                }
                else
                {
                    NNDebug.Log("-----------------JoinClan------------------");
                    string inPrevRequestID = null;
                    if (mClanSavedData != null)
                        inPrevRequestID = mClanSavedData.RequestId;
                    
                    ClientRequestJoinClan clientDetails = new ClientRequestJoinClan(inClanID, inMessage, inPrevRequestID, inUserName, inScore);
                    
                    ServerMessageType endpoint = ServerMessageType.eJoinClan;
                    IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), clientDetails, mJsonWrapper, (RequestStatus inStatus,ServerResponseClanDetails inData) =>
                    {
                        // The cache is dropped on every outcome, failure included, before any
                        // state update.
                        mCachedMessages = null;
                        // Callback's Default Behaviour
                        if (inStatus == RequestStatus.eSuccess)
                        {
                            if (inData != null && inData.Status == ServerStatusCode.eOk)
                            {
                                // A reply carrying a request id is stored as a pending request.
                                // Without one, the returned clan info and status are applied as
                                // the current clan and saved.
                                if (!string.IsNullOrEmpty(inData.RequestID))
                                {
                                    // Saving request if data is empty , that means it has sent a request
                                    List<string> clanIDs = new List<string>();
                                    if (mClanSavedData != null)
                                    {
                                        string[] ids = mClanSavedData.RequestedClanIds;
                                        if (ids != null)
                                        {
                                            // Merges this clan id into the saved list without
                                            // duplicates: saved [c1] plus c2 gives [c1, c2], and
                                            // c1 again keeps [c1].
                                            clanIDs = ids.ToList<string>();
                                            if (!clanIDs.Contains(inClanID))
                                            {
                                                clanIDs.Add(inClanID);
                                            }
                                        }
                                        else
                                            clanIDs.Add(inClanID);
                                    }
                                    else
                                        clanIDs.Add(inClanID);

                                    // The new record holds no clan or player id, so IsMemberOfClan
                                    // stays false while the request is pending.
                                    mClanSavedData = new ClanSaveData(null, null, inData.RequestID, clanIDs.ToArray());
                                    SaveData();
                                }
                                else
                                {
                                    UpdateCurrentClanInfo(inData.ClanInfo, inData.CurrentClanStatus);
                                }
                            }
                        }

                        if (inCallback != null)
                            inCallback(inStatus, inData);

                    });
                    AddRequestToQueue(req1);
                }
            }
            else
                inCallback(RequestStatus.eSuccess, new ServerResponseClanDetails(null, null, null, null, ServerStatusCode.eUnAuthorized));
        }

        /// <summary>
        /// Queues removal of a join request record on the server; an empty id queues nothing, and
        /// the result is only logged.
        /// </summary>
        void DeleteRequestDocument(string inRequestId)
        {
            if(!string.IsNullOrEmpty(inRequestId))
            {
                ClientRequestJoinClan clientDetails = new ClientRequestJoinClan(null, null, inRequestId, null,0);

                ServerMessageType endpoint = ServerMessageType.eDeleteRequestDocument;
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), clientDetails, mJsonWrapper, (RequestStatus inStatus, ServerBasicData inData) =>
                {
                    if(inData != null && inData.Status == ServerStatusCode.eOk)
                    {
                        NNDebug.Log("Document Deleted ");
                    }
                });
                AddRequestToQueue(req1);
            }
        }

        public void JoinAcknowledgement(Action<RequestStatus, ServerResponseJoinClanAcknowledgement> inCallback)
        {
            // Only a non-member with a saved request id polls the server; in all other cases the
            // callback, if given, gets eSuccess with null data at once.
            if (!IsMemberOfClan && mClanSavedData != null && !string.IsNullOrEmpty(mClanSavedData.RequestId))
            {
                NNDebug.Log("-----------------JoinClanAcknowledgement------------------");
                string reqId = null;
                if (mClanSavedData != null)
                    reqId = mClanSavedData.RequestId;
                ClientRequestJoinClan clientDetails = new ClientRequestJoinClan(null, null, reqId, null, 0  );

                ServerMessageType endpoint = ServerMessageType.eJoinClanAcknowledgement;
                IClientRequest req1 = new ClientRequest<ServerResponseJoinClanAcknowledgement>(endpoint, GetCompressionFormat(), clientDetails, mJsonWrapper, (RequestStatus inStatus, ServerResponseJoinClanAcknowledgement inData) =>
                {
                    // Invalidate Cached Messages
                    mCachedMessages = null;

                    // Callback's Default Behaviour
                    if (inStatus == RequestStatus.eSuccess)
                    {
                        // Membership is checked again at callback time, because the saved record
                        // can change while the request waits in the queue.
                        if (!IsMemberOfClan && inData != null && inData.Status == ServerStatusCode.eOk)
                        {
                            // Cases are taken in order: no list resets the record; an approved
                            // entry with a player id makes the player a member; no pending entry
                            // resets the record; otherwise the saved clan list is narrowed to the
                            // pending clans.
                            List<ClanAcknowledgement> ackStatus = inData.AcknowledgementStatus == null ? null : inData.AcknowledgementStatus.ToList<ClanAcknowledgement>();

                            // No Acknowledgement found
                            if (ackStatus == null)
                            {
                                    // Saves an empty record rather than null, so SaveData writes
                                    // it and the request id is forgotten.
                                    mClanSavedData = new ClanSaveData(null, null, null, null);
                                    SaveData();
                            }
                            else
                            {
                                // Find acknowledgment whose status is approved
                                ClanAcknowledgement approvedAck = ackStatus.Where(x => x.Status == ClanApprovalStatus.eApproved && !string.IsNullOrEmpty(x.PlayerID)).FirstOrDefault<ClanAcknowledgement>();

                                // Found an approved acknowledment
                                if (approvedAck != null)
                                {
                                    // Saving the approved ids makes IsMemberOfClan true, so the
                                    // details fetch that follows is actually queued. The request
                                    // record is deleted using reqId, which was read before this
                                    // save replaced the record.
                                    mClanSavedData = new ClanSaveData(approvedAck.ClanID, approvedAck.PlayerID, null, null);
                                    SaveData();

                                    GetCurrentClanDetails(null);
                                    JoinRequestAccepted();
                                    // Delete Request document
                                    DeleteRequestDocument(reqId); 
                                }
                                else
                                {
                                    // With no approval, any pending entry keeps the request alive.
                                    // When none is pending, the record is reset and the server
                                    // record deleted.
                                    ClanAcknowledgement pendingAck = ackStatus.Where(x => x.Status == ClanApprovalStatus.ePending).FirstOrDefault<ClanAcknowledgement>();
                                    if(pendingAck == null)
                                    {
                                        mClanSavedData = new ClanSaveData(null, null, null, null);
                                        SaveData();
                                        DeleteRequestDocument(reqId);
                                    }
                                    else
                                    {
                                        // The saved list shrinks to the pending clans while the
                                        // request id is kept; for example, acknowledgements c1
                                        // pending and c2 in another status leave [c1].
                                        List<string> getClanIds = new List<string>();
                                        for (int i = 0; i < ackStatus.Count; i++)
                                        {
                                            if (ackStatus[i].Status == ClanApprovalStatus.ePending)
                                            {
                                                getClanIds.Add(ackStatus[i].ClanID);
                                            }
                                        }
                                        if(mClanSavedData !=null)
                                        {
                                            mClanSavedData = new ClanSaveData(mClanSavedData.ClanId, mClanSavedData.PlayerId, mClanSavedData.RequestId, getClanIds.ToArray());
                                            SaveData();
                                        }
                                       

                                    }
                                }
                            }
                        }
                    }

                    if (inCallback != null)
                        inCallback(inStatus, inData);
                });
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eSuccess, null);

        }

        /// <summary>
        /// returns the All Clan details
        /// </summary>
        public void GetClanDetails(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inClanID)
        {
            NNDebug.Log("-----------------GetClanDetails------------------");
            ClientRequestClanOrMemberDetails request = new ClientRequestClanOrMemberDetails(PlayerID, inClanID);
            ServerMessageType endpoint = ServerMessageType.eClanDetails;
            // Looks up any clan by id. The reply goes straight to the caller and doesn't touch the
            // current clan state.
            IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
            AddRequestToQueue(req1);
        }

        /// <summary>
        /// returns the Clan details for the Players current clan
        /// </summary>
        public void GetCurrentClanDetails(Action<RequestStatus,ClanInfoAdvanced> inCallback)
        {
                // Non-members get eSuccess with null at once. An eOk reply becomes the current
                // clan without a disk write (isSaveRequired false), and eInvalidClan clears all
                // clan state. On eFailed the clan info and chat hash are dropped, the last player
                // id is kept in a status with no hash, and the callback runs once with null.
                if (IsMemberOfClan)
                {
                    NNDebug.Log("-----------------GetCurrentClanDetails------------------");
                    ClientRequestClanOrMemberDetails request = new ClientRequestClanOrMemberDetails(PlayerID, ClanID, null, ClanHash);
                    ServerMessageType endpoint = ServerMessageType.eClanDetails;
                    IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, (RequestStatus inStatus, ServerResponseClanDetails inData) => {
                        // Callback's Default Behaviour
                        if (inStatus == RequestStatus.eSuccess)
                        {
                            if (inData != null)
                            {
                                if (inData.Status == ServerStatusCode.eOk)
                                {
                                    // The saved record can be cleared while this request waits, so
                                    // membership is checked again before the reply is applied.
                                    if (IsMemberOfClan)
                                        UpdateCurrentClanInfo(inData.ClanInfo, inData.CurrentClanStatus, null, null, false);
                                }
                                else if (inData.Status == ServerStatusCode.eInvalidClan)
                                    ClearCurrentClanData();
                            }

                        }
                        else if (inStatus == RequestStatus.eFailed)
                        {
                            // Keeps the previous player id but no clan hash, so the next details
                            // fetch sends no hash.
                            mClanStatus = new ClanStatus(null, mClanStatus == null ? null : mClanStatus.PlayerID);
                            mChatHashDetails.UpdateDetails(null, 0);
                            mCurrentClanInfo = null;
                            if (inCallback != null)
                                inCallback(inStatus, mCurrentClanInfo);
                        }
                        // Covers success with any server status; the eFailed branch has already
                        // called back, so each path calls back once.
                        if (inCallback != null && inStatus != RequestStatus.eFailed)
                            inCallback(inStatus, mCurrentClanInfo);

                    });
                    AddRequestToQueue(req1);
                }
                else if (inCallback != null)
                    inCallback(RequestStatus.eSuccess, null);
        }

        /// <summary>
        /// Applies a clan reply to memory and to the saved record. With clan info, the record takes
        /// the clan id, the player id from inClanStatus and inReqClanId merged into the requested
        /// list; if that player id isn't in the clan, MemberInvalid fires and all clan state is
        /// cleared. With no clan info, the record keeps its ids and takes inRequestId and the
        /// merged list. A record cleared above is rebuilt with only the request data.
        /// </summary>
        void UpdateCurrentClanInfo(ClanInfoAdvanced inClanDetail, ClanStatus inClanStatus, string inRequestId = null, string inReqClanId = null,bool isSaveRequired = true)
        {
            mCurrentClanInfo = inClanDetail;
            mClanStatus = inClanStatus;
            if(mCurrentClanInfo != null)
            {
                if (mClanSavedData == null)
                {
                    List<string> clanIDs = new List<string>();
                    // inReqClanId is added even when null, so calls using the defaults store a
                    // list holding one null entry.
                    clanIDs.Add(inReqClanId);
                    // The player id comes from inClanStatus, so a reply that carries clan info
                    // must also carry a status.
                    mClanSavedData = new ClanSaveData(mCurrentClanInfo.Id, mClanStatus.PlayerID, inRequestId, clanIDs.ToArray());
                    if(isSaveRequired)
                        SaveData();
                }
                else
                {
                    List<string> clanIDs = new List<string>();
                    if(mClanSavedData.RequestedClanIds != null)
                        clanIDs = mClanSavedData.RequestedClanIds.ToList<string>();

                    if (!clanIDs.Contains(inReqClanId))
                        clanIDs.Add(inReqClanId);

                    mClanSavedData.ChangeDetails(mCurrentClanInfo.Id, mClanStatus.PlayerID, inRequestId, clanIDs.ToArray());
                    if (isSaveRequired)
                        SaveData();
                }

                // Checks the fresh member list for the saved player id. Setting isSaveRequired
                // afterwards makes the rebuild below save even when the caller asked for no save.
                if(mCurrentClanInfo != null && !mCurrentClanInfo.IsPlayerIdExistInClan(mClanSavedData.PlayerId))
                {
                    MemberInvalid();
                    NNDebug.Log("Member id doesn't exist, member was kicked out of clan");
                    ClearCurrentClanData();
                    isSaveRequired = true;
                }
            }


            if (mClanSavedData == null)
            {
                List<string> clanIDs = new List<string>();
                clanIDs.Add(inReqClanId);
                mClanSavedData = new ClanSaveData(null, null, inRequestId, clanIDs.ToArray());
                if (isSaveRequired)
                    SaveData();
            }
            else if (mCurrentClanInfo == null)
            {
                List<string> clanIDs = new List<string>();
                if (mClanSavedData.RequestedClanIds != null)
                    clanIDs = mClanSavedData.RequestedClanIds.ToList<string>();

                if (!clanIDs.Contains(inReqClanId))
                    clanIDs.Add(inReqClanId);

                // Keeps the existing ids and changes only the request id and list; the request id
                // is replaced even when inRequestId is null.
                mClanSavedData.ChangeDetails(mClanSavedData.ClanId, mClanSavedData.PlayerId, inRequestId, clanIDs.ToArray());
                if (isSaveRequired)
                    SaveData();
            }
        }

        /// <summary>
        /// returns details of the provided player ids
        /// </summary>
        public void GetClanMemberDetails(Action<RequestStatus, ServerResponseMemberDetails> inCallback, string inClanID, List<string> inMemberIDs, string inPlayerID = null)
        {
            NNDebug.Log("-----------------GetClanMemberDetails------------------");
            // The player id here comes from the caller, null by default, rather than from
            // PlayerID.
            ClientRequestClanOrMemberDetails request = new ClientRequestClanOrMemberDetails(inPlayerID, inClanID, inMemberIDs);
            ServerMessageType endpoint = ServerMessageType.eMemberDetails;
            IClientRequest req1 = new ClientRequest<ServerResponseMemberDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
            AddRequestToQueue(req1);
        }

        /// <summary>
        /// Updates the Members Details , need to call before requesting members , to populate players latest details
        /// </summary>
        public void UpdatePlayerDetails(Action<RequestStatus, ServerBasicData> inCallback, long inScore = 0, int inLevel = 0, string inUsername = null)
        {
            if (IsMemberOfClan)
            {
                // A zero score, zero level and empty name together count as nothing to update, and
                // the call fails locally with no server request; zero values inside a real update
                // are sent unchanged.
                if (inScore != 0 || inLevel != 0 || !string.IsNullOrEmpty(inUsername))
                {
                    NNDebug.Log("-----------------UpdatePlayerDetails------------------");
                    ClientRequestUpdateClanMemberDetails request = new ClientRequestUpdateClanMemberDetails(ClanID, PlayerID, inScore, inLevel, inUsername);
                    ServerMessageType endpoint = ServerMessageType.eUpdatePlayerDetails;
                    IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                    AddRequestToQueue(req1);
                }
                else if (inCallback != null)
                    inCallback(RequestStatus.eFailed, null);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed, null);
        }

        /// <summary>
        /// Creates a Clan
        /// </summary>
        public void CreateClan(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inUserName, string inClanName, ClanType inClanType, int inClanIcon, string inDescription, string inCountry, int inCapacity, int inReqLevelToJoin, long inUserScore)
        {
            // An unset type defaults to eOpen.
            if (inClanType == ClanType.eNone)
                inClanType = ClanType.eOpen;

            NNDebug.Log("-----------------CreateClan------------------");
            string prevRequestId = null;
            if(mClanSavedData != null)
            {
                prevRequestId = mClanSavedData.RequestId;
            }

            // Create and edit share one endpoint and request type. A create sends null clan and
            // player ids with the user name and score, while EditClan sends the saved ids, no name
            // and a score of 0; both send the saved request id.
            ClientRequestCreateOrEditClan request = new ClientRequestCreateOrEditClan(null, null,prevRequestId, inUserName, inClanName, (int)inClanType, inClanIcon, inDescription, inCountry, inCapacity, inReqLevelToJoin,inUserScore);
            ServerMessageType endpoint = ServerMessageType.eCreateOrEditClan;
            IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, (RequestStatus inStatus, ServerResponseClanDetails inData) =>
            {
                
                if (inStatus == RequestStatus.eSuccess)
                {
                    // The cache is dropped only when the call itself succeeded, whereas JoinClan
                    // drops it on every outcome.
                    mCachedMessages = null;
                    if (inData != null && inData.Status == ServerStatusCode.eOk)
                    {
                        // The created clan becomes the current clan and is saved, which makes the
                        // creator a member.
                        UpdateCurrentClanInfo(inData.ClanInfo, inData.CurrentClanStatus);
                    }
                }

                if (inCallback != null)
                    inCallback(inStatus, inData);

                
            });
            AddRequestToQueue(req1);
        }

        /// <summary>
        /// Edits a Clan , must need edit role to edit clan
        /// </summary>
        /// <param name="inClanName">InClanName, Cant be null when initial creation.</param>
        /// <param name="inClanType">InClanType, Cant be null when initial creation.</param>
        /// <param name="inClanIcon">InClanIcon, Cant be null when initial creation.</param>
        /// <param name="inDescription">InDescription if null old desription will be used.</param>
        /// <param name="inCountry">InCountry , Cant be null when initial creation</param>
        /// <param name="inCapacity">InCapacity, Cant be null when initial creation</param>
        /// <param name="inReqLevel">InReqLevel, Cant be null when initial creation</param>
        public void EditClan(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inClanName, ClanType inClanType, int inClanIcon, string inDescription, string inCountry, int inCapacity, int inReqLevel)
        {
            
            // Only members can edit; others get eFailed at once with no server call.
            if (IsMemberOfClan)
            {
                if (inClanType == ClanType.eNone)
                    inClanType = ClanType.eOpen;

                NNDebug.Log("-----------------EditClan------------------");
                string prevRequestId = null;
                if(mClanSavedData != null)
                {
                    prevRequestId = mClanSavedData.RequestId;
                }

                ClientRequestCreateOrEditClan request = new ClientRequestCreateOrEditClan(ClanID, PlayerID,prevRequestId, null, inClanName, (int)inClanType, inClanIcon, inDescription, inCountry, inCapacity, inReqLevel,0);
                ServerMessageType endpoint = ServerMessageType.eCreateOrEditClan;
                IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, (RequestStatus inStatus, ServerResponseClanDetails inData) =>
                {
                    // Callback's Default Behaviour
                    if (inStatus == RequestStatus.eSuccess)
                    {
                        if (inData != null && inData.Status == ServerStatusCode.eOk)
                        {
                            // The edited clan replaces the current info, and the record is saved
                            // again.
                            UpdateCurrentClanInfo(inData.ClanInfo, inData.CurrentClanStatus);
                        }
                    }

                    if (inCallback != null)
                        inCallback(inStatus, inData);
                });
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// APICall queues this with no callback when a reply reports a bad token. AddRequestToQueue
        /// gives it priority by pausing everything else, and Update adopts the token from its
        /// reply.
        /// </summary>
        private void RefreshToken(Action<RequestStatus, RefreshTokenServerInfo> inCallback = null)
        {
            ServerMessageType endpoint = ServerMessageType.eRefreshToken;
            ClientRequestClanOrMemberDetails request = new ClientRequestClanOrMemberDetails(PlayerID, ClanID);

            IClientRequest req1 = new ClientRequest<RefreshTokenServerInfo>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
            AddRequestToQueue(req1);
        }

        /// <summary>
        /// Change Member Level/Approval
        /// </summary>
        /// <param name="inMemberID">Contains the member id you have to change the role of.</param>
        /// <param name="inRole">New Role for the member</param>
        public void ChangeMemberStatus(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inMemberID, int inRole)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------ChangeMemberStatus------------------");
                ServerMessageType endpoint = ServerMessageType.eMemberStatusOrClanExit;
                // Role changes, kicks and leaving share one endpoint. The last argument carries
                // the role, with -1 sent by KickPlayer and 0 sent by LeaveClan together with the
                // player's own id; the reply goes to the caller without updating local clan info.
                ClientRequestMemberRoleOrClanExit request = new ClientRequestMemberRoleOrClanExit(ClanID, PlayerID, inMemberID, inRole);
                IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback( RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Kicks a Player out of the clan
        /// </summary>
        public void KickPlayer(Action<RequestStatus, ServerResponseClanDetails> inCallback, string inMemberID)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------KickPlayer------------------");
                // Kicking yourself is refused with only a log line, and the callback isn't called.
                if (inMemberID != PlayerID)
                {
                    ServerMessageType endpoint = ServerMessageType.eMemberStatusOrClanExit;
                    ClientRequestMemberRoleOrClanExit request = new ClientRequestMemberRoleOrClanExit(ClanID, PlayerID, inMemberID, -1);
                    IClientRequest req1 = new ClientRequest<ServerResponseClanDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                    AddRequestToQueue(req1);
                }
                else
                    NNDebug.LogError("Cant kick yourself out of the clan , use LeaveClan instead ");
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Leave a Clan
        /// </summary>
        public void LeaveClan(Action<RequestStatus, ServerBasicData> inCallback)
        {
            NNDebug.Log("-----------------LeaveClan------------------");
            ServerMessageType endpoint = ServerMessageType.eMemberStatusOrClanExit;
            // ClanID and PlayerID are read as they stand and are null when no membership is saved.
            ClientRequestMemberRoleOrClanExit request = new ClientRequestMemberRoleOrClanExit(ClanID, PlayerID, PlayerID, 0);
            IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, (status,data)=>
            {
                // The cache is dropped on any outcome; clan state is cleared only on an eOk reply,
                // and ClearCurrentClanData then saves a null record.
                mCachedMessages = null;
                if(status == RequestStatus.eSuccess)
                {
                    if(data != null && data.Status == ServerStatusCode.eOk)
                    {
                        ClearCurrentClanData();
                    }
                }
                if(inCallback!=null)
                {
                    inCallback(status,data);
                }
            });
            AddRequestToQueue(req1);
        }

        /// <summary>
        /// Get the chat messages from server
        /// </summary>
        /// <param name="inSearchCount">Specifies how many chat messages to fetch.</param>
        /// <param name="inPageNo">Specifies page no of chat messages .</param>
        /// <param name="inMessageType">Specifies message type .</param>
        public void GetMessages(Action<RequestStatus, ServerResponseGetMessages> inCallback, int inSearchCount, int inPageNo, ChatMessageType inMessageType = ChatMessageType.eNone)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------GetMessages------------------");
                ServerMessageType endpoint = ServerMessageType.eGetMessages;
                // Send Chat Hash on some conditions
                string chatHash = null;
                // The hash is sent only for an unfiltered first page no larger than the count it
                // was taken for. After a 50-message fetch, a request for 30 sends the hash, but a
                // request for 60 or a second page doesn't.
                if (inPageNo == 1 && inMessageType == ChatMessageType.eNone && inSearchCount <= mChatHashDetails.SearchCount)
                    chatHash = mChatHashDetails.ChatHash;

                ClientRequestClanMessages request = new ClientRequestClanMessages(PlayerID, ClanID, chatHash, (int)inMessageType, inSearchCount, inPageNo);
                IClientRequest req1 = new ClientRequest<ServerResponseGetMessages>(endpoint, GetCompressionFormat(), request, mJsonWrapper, (RequestStatus s, ServerResponseGetMessages resp) =>
                {
                    // There are three outcomes: eOk merges the fresh page into the cache,
                    // eHashUnchanged builds the page from the cache, and anything else, including
                    // null data on failure, goes to the caller as it is.
                    if (resp != null && resp.Status == ServerStatusCode.eOk)
                    {
                        if (mCachedMessages == null)
                            mCachedMessages = new List<MessageInfo>();

                        // ToList throws on null, so an eOk reply must carry a message list.
                        List<MessageInfo> newMessages = resp.Messages.ToList<MessageInfo>();
                        for (int i=0;i<newMessages.Count;i++)
                        {
                            bool messageIdExists = false;
                            for (int j = 0; j < mCachedMessages.Count; j++)
                            {
                                if (newMessages[i].MessageID == mCachedMessages[j].MessageID)
                                {
                                    messageIdExists = true;
                                    // A cached message with the same id is replaced and announced
                                    // only when EqualsTo reports a change; identical copies are
                                    // left alone.
                                    if (!MessageInfo.EqualsTo(newMessages[i], mCachedMessages[j]))
                                    {
                                        mCachedMessages[j] = newMessages[i];
                                        MessageUpdateRecieved(mCachedMessages[j]);
                                    }
                                    break;
                                }
                            }

                            // Only update chathash if page no is first , no specific message types and search count is equal or exceeds the search count of previous chathash
                            // Update chathash , cache the message 
                            if (inPageNo == 1 && inMessageType == ChatMessageType.eNone && inSearchCount >= mChatHashDetails.SearchCount && !messageIdExists)
                            {
                                // New ids are added only for a page that also qualifies to replace
                                // the hash, so filtered or later pages never grow the cache.
                                mCachedMessages.Add(newMessages[i]);
                            }

                            
                        }

                        // Only update chathash if page no is first , no specific message types and search count is equal or exceeds the search count of previous chathash
                        // Update chathash
                        if (inPageNo == 1 && inMessageType == ChatMessageType.eNone && inSearchCount >= mChatHashDetails.SearchCount && mCachedMessages!=null && newMessages!=null)
                        {
                            // Any cached message missing from this qualifying page is reported as
                            // deleted. Removal waits until after the scan so indices stay valid;
                            // cache [m1, m2, m3] against page [m1, m3] raises MessageDeleted for
                            // m2.
                            List<MessageInfo> deletedMessages = new List<MessageInfo>();
                            for (int i = 0; i < mCachedMessages.Count; i++)
                            {
                                bool messageExist = false;
                                for (int j = 0; j < newMessages.Count; j++)
                                {
                                    if(mCachedMessages[i].MessageID== newMessages[j].MessageID)
                                    {
                                        messageExist = true;
                                        break;
                                    }
                                }

                                if (!messageExist)
                                {
                                    deletedMessages.Add(mCachedMessages[i]);
                                    MessageDeleted(mCachedMessages[i]);
                                }
                            }
                            for(int i=0; i< deletedMessages.Count;i++)
                            {
                                mCachedMessages.Remove(deletedMessages[i]);
                            }
                        }


                        if (mCachedMessages != null)
                        {
                            // Expiry is judged against the server time in the reply, not the
                            // device clock.
                            List<MessageInfo> expiredMessages = DeleteExpiredCachedMessages(resp.CurrentServerTime);
                            for(int i=0;i<expiredMessages.Count;i++)
                                MessageDeleted(expiredMessages[i]);
                        }

                        // Update chathash
                        if (inPageNo == 1 && inMessageType == ChatMessageType.eNone && inSearchCount >= mChatHashDetails.SearchCount)
                        {
                            // Stores the new hash with this request's count, so later unfiltered
                            // first-page requests for up to that many messages send it.
                            mChatHashDetails.UpdateDetails(resp.ChatHash, inSearchCount);
                        }

                        // Parse the expired messages , i.e messages that have expiry times , but have expired
                        // By right Server must take of this issue , but for security measure , a check is placed
                        List<MessageInfo> notExpiredMessageInfo = new List<MessageInfo>();
                        // The returned page is rebuilt from resp.Messages, not the cache, keeping
                        // messages with no delete time or a future one. At server time 500, delete
                        // times 0 and 600 are kept and 500 is dropped.
                        for (int i = 0; i < resp.Messages.Count; i++)
                        {
                            if (resp.Messages[i].DeleteAfterTimeStamp == 0 || resp.Messages[i].DeleteAfterTimeStamp > resp.CurrentServerTime)
                                notExpiredMessageInfo.Add(resp.Messages[i]);
                        }

                        // The caller gets a new eOk response holding the filtered list, not the
                        // server's object.
                        ServerResponseGetMessages edditedResp = new ServerResponseGetMessages(null, notExpiredMessageInfo, ServerStatusCode.eOk);
                        if (inCallback != null)
                            inCallback(s, edditedResp);
                    }
                    else if(resp!=null && resp.Status == ServerStatusCode.eHashUnchanged)
                    {
                        if (mCachedMessages != null)
                        {
                            // A hash hit still purges expired messages from the cache and raises
                            // MessageDeleted for them before the page is built.
                            List<MessageInfo> expiredMessages = DeleteExpiredCachedMessages(resp.CurrentServerTime);
                            for (int i = 0; i < expiredMessages.Count; i++)
                                MessageDeleted(expiredMessages[i]);
                        }

                        List<MessageInfo> requestedMessages = new List<MessageInfo>();
                        if (mCachedMessages != null)
                        {
                            // Sorts the cache in place, newest first, by timestamp converted to
                            // long.
                            mCachedMessages.Sort((MessageInfo a,MessageInfo b)=> {
                                if (System.Convert.ToInt64(a.TimeStamp) > System.Convert.ToInt64(b.TimeStamp))
                                    return -1;
                                else if (System.Convert.ToInt64(a.TimeStamp) < System.Convert.ToInt64(b.TimeStamp))
                                    return 1;
                                else
                                    return 0;
                            });
                            // Takes the newest inSearchCount entries and filters them by type
                            // afterwards, so a typed request can return fewer. For example, count
                            // 3 over [e text, d emote, c text, b] with type text gives [e, c].
                            for (int i=0; i< inSearchCount;i++)
                            {
                                if (mCachedMessages.Count > i)
                                {
                                    if (inMessageType == ChatMessageType.eNone || mCachedMessages[i].MessageType == inMessageType)
                                    {
                                        requestedMessages.Add(mCachedMessages[i]);
                                    }
                                }
                            }
                        }
                        // Reversed so the page goes out oldest first; [e, c] becomes [c, e].
                        requestedMessages.Reverse();
                        ServerResponseGetMessages edditedResp = new ServerResponseGetMessages(null, requestedMessages, ServerStatusCode.eOk);
                        if (inCallback != null)
                            inCallback(s, edditedResp);
                    }
                    else if (inCallback != null)
                        inCallback( s, resp);
                });
                AddRequestToQueue(req1);
            }
            else
                inCallback(RequestStatus.eSuccess,new ServerResponseGetMessages(null,null,ServerStatusCode.eUnAuthorized));
        }

        /// <summary>
        /// Request for Pooling Clan Resources or planets
        /// </summary>
        /// <param name="inExpiryDuration">Specifies message expiry duration.</param>
        public void SendRequestMessage(Action<RequestStatus, ServerBasicData> inCallback, int inResourceType, int inLimit, int inExpiryDuration = 0)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------SendRequestMessage------------------");
                // A non-positive expiry falls back to the settings duration, so a caller can't
                // send 0 through this path.
                if (inExpiryDuration <= 0)
                    inExpiryDuration = mSettings.ExpiryDuration;

                ServerMessageType endpoint = ServerMessageType.eSendMessage;
                // The three send methods share one request shape. The string slot holds the
                // resource type as text, null for an emote, or the filtered text; the int slot
                // holds inLimit, the emote index, or 0.
                ClientRequestSendMessage request = new ClientRequestSendMessage(ClanID, PlayerID, (int)ChatMessageType.eResourceRequest, inResourceType.ToString(), inLimit, inExpiryDuration);
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Request for sending Emote.
        /// </summary>
        /// <param name="inEmoteIndex">Specifies which emote to send .</param>
        /// <param name="inExpiryDuration">Specifies message expiry duration.</param>
        public void SendEmote(Action<RequestStatus, ServerBasicData> inCallback, int inEmoteIndex, int inExpiryDuration = 0)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------SendEmote------------------");
                if (inExpiryDuration <= 0)
                    inExpiryDuration = mSettings.ExpiryDuration;

                ServerMessageType endpoint = ServerMessageType.eSendMessage;
                ClientRequestSendMessage request = new ClientRequestSendMessage(ClanID, PlayerID, (int)ChatMessageType.eEmote, null, inEmoteIndex, inExpiryDuration);
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Request for Sending Text message
        /// </summary>
        /// <param name="inMessage">Specifies Text message.</param>
        /// <param name="inExpiryDuration">Specifies message expiry duration.</param>
        public void SendTextMessage(Action<RequestStatus, ServerBasicData> inCallback, string inMessage, int inExpiryDuration = 0)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------SendTextMessage------------------");
                if (inExpiryDuration <= 0)
                    inExpiryDuration = mSettings.ExpiryDuration;

                // Only the filtered text is placed in the request.
                string token = mBadWordFilter.GetFilteredString(inMessage);

                ServerMessageType endpoint = ServerMessageType.eSendMessage;
                ClientRequestSendMessage request = new ClientRequestSendMessage(ClanID, PlayerID, (int)ChatMessageType.eTextMessage, token, 0, inExpiryDuration);
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Claim Received Clan Resource
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID that Contains resources</param>
        public void ClaimReceivedResource(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {

            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------ClaimReceivedResource------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                // All message actions share the modify endpoint and differ only in the
                // ChatModificationType. The acting player's name comes from the loaded member list
                // and may be null.
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eClaim, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Send Help to claim resource Message
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID that Contains resources</param>
        public void SendHelp(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {

            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------SendHelp------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eHelp, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Accepts Join Request
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID</param>
        public void AcceptJoinRequest(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {

            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------AcceptJoinRequest------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                // The join request being accepted is addressed by the id of the chat message that
                // carries it.
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eAccept, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Rejects Join Request
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID</param>
        public void RejectJoinRequest(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {

            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------RejectJoinRequest------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eReject, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Report a message
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID</param>
        public void ReportMessage(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------ReportMessage------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eReport, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Like a message
        /// </summary>
        /// <param name="inTargetMessageID">Specifies Target Message ID</param>
        public void LikeMessage(Action<RequestStatus, ServerBasicData> inCallback, string inTargetMessageID)
        {
            if (IsMemberOfClan)
            {
                NNDebug.Log("-----------------LikeMessage------------------");
                ServerMessageType endpoint = ServerMessageType.eModifyOrDeleteMessage;
                ClientRequestModifyMessage request = new ClientRequestModifyMessage(ClanID, PlayerID, inTargetMessageID, (int)ChatModificationType.eLikeUnlike, GetCurrentPlayerName());
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Gets current tournmemt details 
        /// </summary>
        /// <param name="inTournamanentId">Specifies tournament id , can be null</param>
        public void GetTournamentDetails( string inTournamanentId, Action<RequestStatus, ServerResponseTournamentDetails> inCallback)
        {
            {
                NNDebug.Log("-----------------GetClanTournamentDetails------------------");
                ServerMessageType endpoint = ServerMessageType.eGetTournament;
                // Sent without a membership check; ClanID and PlayerID are null for non-members
                // and go out that way.
                ClientRequestTournamentDetails request = new ClientRequestTournamentDetails(ClanID, PlayerID, inTournamanentId, null, 0, false, null);
                IClientRequest req1 = new ClientRequest<ServerResponseTournamentDetails>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
        }

        /// <summary>
        /// Updates Clan Tournament Score
        /// </summary>
        /// <param name="inScore">Specifies the score</param>
        public void UpdateClanTournamentScore(string inUniqueId, TournamentType inTournType, Action<RequestStatus, ServerBasicData> inCallback, long inScore, string inTournamentID, string inPlayerName = null)
        {
            if (IsMemberOfClan || inTournType == TournamentType.eIndividual)
            {
                NNDebug.Log("-----------------UpdateClanTournamentScore------------------");

                string inId = PlayerID;
                // Individual tournaments identify the player by the caller's unique id, which lets
                // non-members take part; clan tournaments use the saved player id.
                if (inTournType == TournamentType.eIndividual)
                {
                    inId = inUniqueId;
                }

                ServerMessageType endpoint = ServerMessageType.eUpdateTournamentDetails;
                // ClanID is still sent, and it is null for a non-member in an individual
                // tournament.
                ClientRequestTournamentDetails request = new ClientRequestTournamentDetails(ClanID, inId, inTournamentID, null, inScore, false, inPlayerName);
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Claims Clan Tournament Rewards
        /// </summary>
        public void ClaimTournamentReward(string inUniqueId, TournamentType inTournType, Action<RequestStatus, ServerBasicData> inCallback, string inTournamentID)
        {
            if (IsMemberOfClan || inTournType == TournamentType.eIndividual)
            {
                string inId = PlayerID;
                if (inTournType == TournamentType.eIndividual)
                {
                    inId = inUniqueId;
                }
                NNDebug.Log("-----------------ClaimTournamentReward------------------");
                ServerMessageType endpoint = ServerMessageType.eUpdateTournamentDetails;
                // Claiming reuses the update endpoint with a score of 0 and the claim flag set to
                // true.
                ClientRequestTournamentDetails request = new ClientRequestTournamentDetails(ClanID, inId, inTournamentID, null, 0, true, null);
                IClientRequest req1 = new ClientRequest<ServerBasicData>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Gets General Leaderboard Clans
        /// </summary>
        public void GetClanGeneralLeaderboard(Action<RequestStatus, ServerResponseLeaderboard> inCallback, int inPageNo, int inSearchCount = 0, string inCountry = null)
        {
            NNDebug.Log("-----------------GetClanLeaderboard------------------");
            // A count of 0 means the default count from settings.
            if (inSearchCount == 0)
                inSearchCount = mSettings.SearchCount;
            {
                ServerMessageType endpoint = ServerMessageType.eGetGeneralLeaderboard;
                // Sent regardless of membership; PlayerID is null for non-members.
                ClientRequestLeaderboard request = new ClientRequestLeaderboard(inCountry, inPageNo, inSearchCount, PlayerID, LeaderBoardType.eNone);
                IClientRequest req1 = new ClientRequest<ServerResponseLeaderboard>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
        }

        /// <summary>
        /// Gets General Leaderboard Players
        /// </summary>
        public void GetPlayerGeneralLeaderboard(Action<RequestStatus, ServerResponseLeaderboard> inCallback, int inPageNo, int inSearchCount = 0, string inCountry = null)
        {
            NNDebug.Log("-----------------GetPlayerboard------------------");
            if (inSearchCount == 0)
                inSearchCount = mSettings.SearchCount;
            {
                ServerMessageType endpoint = ServerMessageType.eGetGeneralLeaderboard;
                ClientRequestLeaderboard request = new ClientRequestLeaderboard(inCountry, inPageNo, inSearchCount, PlayerID, LeaderBoardType.eNone);
                IClientRequest req1 = new ClientRequest<ServerResponseLeaderboard>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
        }

        /// <summary>
        /// Gets Tournament Leaderboard
        /// </summary>
        public void GetTournamentLeaderboard(string inClanId,string inTournamentId, TournamentType inTournamentType, LeaderBoardType inLeaderBoardType, Action<RequestStatus, ServerResponseLeaderboard> inCallback)
        {
            if (IsMemberOfClan || inTournamentType == TournamentType.eIndividual)
            {

                NNDebug.Log("-----------------GetTournamentLeaderboard------------------");
                ServerMessageType endpoint = ServerMessageType.eGetTournamentLeaderBoard;
                // The clan id comes from the caller here, not from the saved record.
                ClientRequestLeaderboard request = new ClientRequestLeaderboard(inClanId, PlayerID, inTournamentId, inLeaderBoardType);
                IClientRequest req1 = new ClientRequest<ServerResponseLeaderboard>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed,null);
        }

        /// <summary>
        /// Creates a Tournament
        /// </summary>
        public void CreateTournament(string inUniqueId, string inPlayerName, int inTemplateId, TournamentType inTrnmType, long inClanScore, long inTarget, long inDurationInMinutes, long inStartTime, long[] inRewards, int inMinClanLevel, int inMaxClanLevel, int inParticipantCount, Action<RequestStatus, ServerResponseCreateTournment> inCallback)
        {
            NNDebug.Log("-----------------Create Tournament------------------");
            
                // The template id must be positive, and a clan tournament also needs membership.
                // Both the saved ids and the caller's unique id are sent.
                if ((IsMemberOfClan || inTrnmType == TournamentType.eIndividual) && inTemplateId > 0)
                {
                    ServerMessageType endpoint = ServerMessageType.eCreateTournament;
                    ClientRequestCreateTournament request = new ClientRequestCreateTournament(ClanID, PlayerID, inUniqueId, inPlayerName, inTemplateId, inTrnmType, inTarget, inDurationInMinutes, inStartTime, inRewards, inMinClanLevel, inMaxClanLevel, inParticipantCount, inClanScore);
                    IClientRequest req1 = new ClientRequest<ServerResponseCreateTournment>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                    AddRequestToQueue(req1);
                }
                else if (inCallback != null)
                    inCallback(RequestStatus.eFailed, null);
            }
        
        /// <summary>
        /// Gets all tournament Id available
        /// </summary>
        public void GetTournamentIDs(Action<RequestStatus, ServerResponseTournamentIds> inCallback)
        {
            NNDebug.Log("-----------------Tournament Ids------------------");

            // Non-members get eFailed without a server call.
            if (IsMemberOfClan)
            {
                ServerMessageType endpoint = ServerMessageType.eGetTournamentIDs;
                ClientRequestClanOrMemberDetails request = new ClientRequestClanOrMemberDetails(PlayerID, ClanID, null, null);
                IClientRequest req1 = new ClientRequest<ServerResponseTournamentIds>(endpoint, GetCompressionFormat(), request, mJsonWrapper, inCallback);
                AddRequestToQueue(req1);
            }
            else if (inCallback != null)
                inCallback(RequestStatus.eFailed, null);
        }
    }

}
