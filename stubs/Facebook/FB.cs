// Stand-in for the Facebook SDK (Facebook.Unity): one local user from settings (FB_USER_ID, FB_USER_NAME, FB_FRIENDS, FB_LOGGED_IN, FB_APP_LINK); the local user accepts each dialogue (login, share, invites to the friends offered); nothing reaches a network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IAppLinkResult : IResult { string Url { get; } }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString; UserId = userId; ExpirationTime = expirationTime; Permissions = permissions.ToList();
        }
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }
    }

    internal class FBResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppLinkResult
    {
        internal FBResult(object data, bool cancelled = false, string error = null)
        {
            Cancelled = cancelled; Error = error;
            if (data == null) return;
            RawResult = MiniJSON.Json.Serialize(data);
            var parsed = MiniJSON.Json.Deserialize(RawResult);
            ResultDictionary = parsed as Dictionary<string, object>;
        }
        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }
        public AccessToken AccessToken { get; internal set; }
        public string Url { get; internal set; } = string.Empty;
    }

    public static class FB
    {
        static FB()
        {
            SdkStandIns.Later.OnReset(() => { IsInitialized = false; AccessToken.CurrentAccessToken = null; pendingAppLinks = null; });
            SceneManager.sceneLoaded += HandOverAppLinks;
        }

        static string Setting(string name, string fallback) { var v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? fallback : v; }
        static string UserId => Setting("FB_USER_ID", "10000000000001");
        static string UserName => Setting("FB_USER_NAME", "Player");

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (Setting("FB_LOGGED_IN", "0") == "1" && !IsLoggedIn) Grant(new[] { "public_profile" });
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Empty in this stub; the SDK's ActivateApp logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }
        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        static AccessToken Grant(IEnumerable<string> permissions)
        {
            var granted = (AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>()).Union(permissions ?? Enumerable.Empty<string>());
            return AccessToken.CurrentAccessToken = new AccessToken("standin-token-" + UserId, UserId, DateTime.Now.AddDays(60), granted);
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var token = Grant(permissions);
            var data = new Dictionary<string, object>
            {
                ["access_token"] = token.TokenString, ["user_id"] = token.UserId,
                ["expiration_timestamp"] = new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds(),
                ["permissions"] = token.Permissions.ToList(), ["granted_permissions"] = token.Permissions.ToList(), ["declined_permissions"] = new List<object>(),
            };
            SdkStandIns.Later.Run(() => callback?.Invoke(new FBResult(data) { AccessToken = token }));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

        /// The link the app was opened with, handed over on a later frame; asked during the start-up scene, once the next scene has loaded.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Action answer = () => SdkStandIns.Later.Run(() => callback?.Invoke(new FBResult(new Dictionary<string, object>()) { Url = Setting("FB_APP_LINK", string.Empty) }));
            if (SceneManager.GetActiveScene().buildIndex > 0) answer();
            else pendingAppLinks += answer;
        }

        static Action pendingAppLinks;

        static void HandOverAppLinks(Scene scene, LoadSceneMode mode)
        {
            var due = pendingAppLinks;
            pendingAppLinks = null;
            due?.Invoke();
        }

        /// <summary>
        /// The SDK's FB.API answers after a Graph request completes, but this stub calls back
        /// before API returns. method and formData are ignored, and any path other than one ending
        /// in friends, me or the user's id gives an empty dictionary.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (!IsLoggedIn) { callback?.Invoke(new FBResult(null, error: "No access token: the user is not logged in.")); return; }
            var path = (query ?? string.Empty).Split('?')[0].Trim('/');
            object data;
            if (path.EndsWith("friends"))
                data = new Dictionary<string, object> { ["data"] = Friends };
            else if (path == "me" || path == UserId)
            {
                var parts = UserName.Split(new[] { ' ' }, 2);
                data = new Dictionary<string, object>
                {
                    ["id"] = UserId, ["name"] = UserName, ["first_name"] = parts[0], ["last_name"] = parts.Length > 1 ? parts[1] : string.Empty,
                    ["picture"] = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = string.Empty } },
                };
            }
            else data = new Dictionary<string, object>();
            callback?.Invoke(new FBResult(data));
        }

        static List<object> Friends => MiniJSON.Json.Deserialize(Setting("FB_FRIENDS", "[]")) as List<object> ?? new List<object>();

        static void Shared(FacebookDelegate<IShareResult> callback) =>
            SdkStandIns.Later.Run(() => callback?.Invoke(new FBResult(new Dictionary<string, object> { ["postId"] = UserId + "_1" })));

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) => Shared(callback);

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null) => Shared(callback);

        /// The local user sends the request to the friends offered (all of them when none are named), up to maxRecipients.
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var ids = (to ?? Friends.OfType<Dictionary<string, object>>().Select(f => f.TryGetValue("id", out var id) ? id?.ToString() : null))
                .Where(id => !string.IsNullOrEmpty(id) && (excludeIds == null || !excludeIds.Contains(id))).Take(maxRecipients ?? int.MaxValue).ToList();
            var result = ids.Count == 0
                ? new FBResult(new Dictionary<string, object> { ["cancelled"] = true }, cancelled: true)
                : new FBResult(new Dictionary<string, object> { ["request"] = "standin-request-" + UserId, ["to"] = ids.Cast<object>().ToList() });
            SdkStandIns.Later.Run(() => callback?.Invoke(result));
        }
    }
}
