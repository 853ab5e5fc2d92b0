// Stand-in for the game's servers (game server /client/api, clan server /clans/api/common.php, analytics /clientside_php/common.php): one loopback HTTP listener, state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (string.IsNullOrWhiteSpace(port)) port = "8089";
            Start(int.Parse(port.Trim()));
            Console.WriteLine("GameServer: listening on http://127.0.0.1:" + port.Trim() + "/");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// Listens on the loopback port on a background thread until the listener is stopped.
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var game = new GameApi();
            var clans = new ClanApi();
            var analytics = new AnalyticsApi();
            var thread = new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    Serve(ctx, game, clans, analytics);
                }
            }) { IsBackground = true };
            thread.Start();
            return listener;
        }

        /// A profile picture (graph /{id}/picture): a blank 1x1 PNG.
        static readonly byte[] kBlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        static void Serve(HttpListenerContext ctx, GameApi game, ClanApi clans, AnalyticsApi analytics)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                // Any path ending in /picture gets the same blank image, whatever the id before
                // it, while Facebook's Graph API gives that user's own profile picture.
                if (path.EndsWith("/picture"))
                {
                    ctx.Response.ContentType = "image/png";
                    ctx.Response.OutputStream.Write(kBlankPicture, 0, kBlankPicture.Length);
                    return;
                }
                Dictionary<string, string> form = Form(ctx.Request);
                int type = form.TryGetValue("message_type", out string t) && int.TryParse(t, out int n) ? n : 0;
                JObject data = null;
                try { data = form.TryGetValue("data", out string d) ? JObject.Parse(d) : null; } catch (JsonException) { }
                JObject common = data?["common"] as JObject ?? new JObject();
                JObject msg = data?["message_data"] as JObject ?? new JObject();
                JObject reply;
                bool gzip = false;
                if (path == "/client/api") reply = game.Answer(type, common, msg);
                else if (path == "/clans/api/common.php")
                {
                    reply = clans.Answer(type, common, msg, ctx.Request.Headers["Authorization"]);
                    gzip = Json.Str(common, "compression") == "gz";
                }
                else if (path == "/clientside_php/common.php") reply = analytics.Answer(type, common, msg);
                else { ctx.Response.StatusCode = 404; reply = new JObject { ["error"] = "unknown path " + path }; }
                Console.WriteLine("GameServer: " + path + " " + type);
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                if (gzip)
                {
                    using var ms = new MemoryStream();
                    using (var z = new GZipStream(ms, CompressionMode.Compress)) z.Write(body, 0, body.Length);
                    body = ms.ToArray();
                }
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer: " + e);
                ctx.Response.StatusCode = 500;
            }
            finally { ctx.Response.Close(); }
        }

        static Dictionary<string, string> Form(HttpListenerRequest rq)
        {
            var form = new Dictionary<string, string>();
            string body;
            using (var r = new StreamReader(rq.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            foreach (string part in (rq.Url.Query.TrimStart('?') + "&" + body).Split('&'))
            {
                if (part.Length == 0) continue;
                int i = part.IndexOf('=');
                form[WebUtility.UrlDecode(i < 0 ? part : part.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(part.Substring(i + 1));
            }
            return form;
        }
    }

    static class Json
    {
        public static string Str(JObject o, string key) => o?[key] is JValue v && v.Type != JTokenType.Null ? v.ToString() : null;
        public static long Num(JObject o, string key) => o?[key] is JValue v && v.Type != JTokenType.Null && long.TryParse(v.ToString(), out long n) ? n : 0;
        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    enum GameMessage
    {
        ServerTime = 1, GameConfig, SetProgress, GetProgress, BestGame, RequestGift, GetGifts, GetGiftCount, UpdateGift, SetLeaderboard,
        GetLeaderboard, GetFriendLevels, SetEventLeaderboard, GetEventLeaderboard, SetVolatileData, GetVolatileData, VerifyReceipt,
        UpdateIAPDetails, DeepLinkOffer, RedeemFreeOffer, PushNotification, PushNotificationMessage, GetAnnouncements, LikesCount,
        LikedOnPost, FetchAttributionStatus, SendDDNAid, ErrorAnalysis, DumpUserPlayData
    }

    sealed class GameApi
    {
        readonly Dictionary<string, JObject> progress = new Dictionary<string, JObject>();
        readonly Dictionary<string, string> volatileData = new Dictionary<string, string>();
        readonly Dictionary<string, List<JObject>> gifts = new Dictionary<string, List<JObject>>();
        readonly Dictionary<string, Dictionary<string, long>> levelScores = new Dictionary<string, Dictionary<string, long>>();
        readonly Dictionary<string, Dictionary<string, long>> eventScores = new Dictionary<string, Dictionary<string, long>>();
        readonly Dictionary<string, string> names = new Dictionary<string, string>();
        readonly Dictionary<string, long> levels = new Dictionary<string, long>();
        readonly Dictionary<string, JObject> configs = new Dictionary<string, JObject>();
        readonly HashSet<string> redeemed = new HashSet<string>();
        readonly List<JObject> announcements = new List<JObject> { new JObject { ["id"] = 1, ["platform"] = 0, ["title"] = "Welcome, chef!", ["message"] = "New levels are cooking." } };
        readonly Dictionary<string, HashSet<string>> likes = new Dictionary<string, HashSet<string>>();
        int giftCount;

        public JObject Answer(int type, JObject common, JObject msg)
        {
            string uid = Json.Str(common, "unique_id") ?? "";
            string user = Json.Str(msg, "fbid") ?? Json.Str(common, "fbid") ?? Json.Str(msg, "gpgs_id") ?? Json.Str(common, "gpgs_id") ?? uid;
            string fbUser = Json.Str(msg, "user_id") ?? Json.Str(common, "fbid");
            if (Json.Str(common, "fbid") is string fb)
            {
                levels[fb] = Json.Num(common, "level_num");
                if (Json.Str(common, "name") is string name) names[fb] = name;
            }
            if (fbUser != null && Json.Str(msg, "user_name") is string userName) names[fbUser] = userName;
            var data = new JObject();
            bool ok = true;
            switch ((GameMessage)type)
            {
                case GameMessage.ServerTime:
                    data["server_time"] = Json.Now + 86400 * (long.TryParse(Environment.GetEnvironmentVariable("UNITY_SERVER_DAYS_AHEAD"), out long days) ? days : 0);
                    break;
                case GameMessage.GameConfig:
                    if (msg["required_configs"] is JArray wanted)
                        foreach (string name in wanted.Select(w => w.ToString()).Where(configs.ContainsKey)) data[name] = configs[name];
                    else
                        data["fingerprint"] = new JObject(configs.Select(c => new JProperty(c.Key, Json.Num(c.Value, "config_version"))));
                    break;
                case GameMessage.SetProgress:
                    if (msg["profile_data"] is JObject profile)
                    {
                        profile = (JObject)profile.DeepClone();
                        profile["record_id"] = uid;
                        progress[user] = profile;
                        try { if (fbUser != null && JObject.Parse(Json.Str(profile, "quick_data") ?? "{}")["level"] is JValue level) levels[fbUser] = (long)level; } catch (JsonException) { }
                    }
                    else ok = false;
                    break;
                case GameMessage.GetProgress:
                    ok = progress.TryGetValue(user, out JObject saved);
                    if (ok) data["profile_data"] = saved;
                    break;
                case GameMessage.BestGame:
                    ok = progress.TryGetValue(user, out JObject best);
                    if (ok) data["quick_data"] = best["quick_data"];
                    break;
                case GameMessage.RequestGift:
                    foreach (JObject item in (msg["friendinfo_list"] as JArray ?? new JArray()).OfType<JObject>())
                    {
                        string to = Json.Str(item, "friend_id");
                        if (to == null || fbUser == null) continue;
                        if (!gifts.ContainsKey(to)) gifts[to] = new List<JObject>();
                        gifts[to].Add(new JObject
                        {
                            ["obj_id"] = (++giftCount).ToString(), ["friend_id"] = fbUser, ["friend_name"] = Json.Str(msg, "user_name"),
                            ["item_state"] = item["item_state"], ["item_type"] = item["item_type"], ["item_count"] = item["item_count"],
                            ["gender"] = msg["gender"] ?? 1
                        });
                    }
                    break;
                case GameMessage.GetGifts:
                    data["gift_data"] = new JArray(GiftsOf(fbUser));
                    break;
                case GameMessage.GetGiftCount:
                    data["count"] = GiftsOf(fbUser).Count;
                    break;
                case GameMessage.UpdateGift:
                    var done = new HashSet<string>((msg["obj_id_list"] as JArray ?? new JArray()).Select(o => o.ToString()));
                    GiftsOf(fbUser).RemoveAll(g => done.Contains(Json.Str(g, "obj_id")));
                    break;
                case GameMessage.SetLeaderboard:
                    foreach (JProperty p in (msg["score_list"] as JObject ?? new JObject()).Properties())
                        Keep(levelScores, p.Name, fbUser, (long)p.Value);
                    break;
                case GameMessage.GetLeaderboard:
                    data["leaderboard_data"] = Board(levelScores, "level_" + Json.Str(msg, "level"), Friends(msg, fbUser));
                    break;
                case GameMessage.GetFriendLevels:
                    data["friends_level"] = new JArray(Friends(msg, null).Where(levels.ContainsKey).Select(f => new JObject { [f] = levels[f] }));
                    break;
                case GameMessage.SetEventLeaderboard:
                    Keep(eventScores, Json.Str(msg, "event_id"), fbUser, Json.Num(msg, "score_list"));
                    break;
                case GameMessage.GetEventLeaderboard:
                    string eventId = Json.Str(msg, "event_id");
                    data["event_id"] = eventId;
                    data["leaderboard_data"] = Board(eventScores, eventId, null);
                    break;
                case GameMessage.SetVolatileData:
                    volatileData[user] = Json.Str(msg, "game_data");
                    break;
                case GameMessage.GetVolatileData:
                    if (volatileData.TryGetValue(user, out string game)) data["game_data"] = game;
                    break;
                case GameMessage.VerifyReceipt:
                    ok = false;
                    break;
                case GameMessage.DeepLinkOffer:
                    string link = user + "/link/" + Json.Num(msg, "id");
                    if (Json.Num(msg, "status") == 1) ok = redeemed.Add(link);
                    else if (!redeemed.Contains(link))
                        data["offer_data"] = new JObject
                        {
                            ["offer_id"] = Json.Num(msg, "id"), ["offer_title"] = "deeplink_offer_title", ["offer_desc"] = "deeplink_offer_desc",
                            ["reward_items"] = new JObject { ["1"] = 10, ["3"] = 1 }
                        };
                    break;
                case GameMessage.RedeemFreeOffer:
                    ok = redeemed.Add(user + "/free/" + Json.Num(msg, "offer_id"));
                    break;
                case GameMessage.GetAnnouncements:
                    data["announcements"] = new JArray(announcements);
                    break;
                case GameMessage.LikesCount:
                    data["likes"] = new JObject(likes.Select(l => new JProperty(l.Key, l.Value.Count)));
                    break;
                case GameMessage.LikedOnPost:
                    foreach (string id in (msg["liked_on"] as JArray ?? new JArray()).Select(i => i.ToString()))
                    {
                        if (!likes.ContainsKey(id)) likes[id] = new HashSet<string>();
                        likes[id].Add(user);
                    }
                    break;
                case GameMessage.PushNotificationMessage:
                case GameMessage.SendDDNAid:
                case GameMessage.DumpUserPlayData:
                    break;
                default:
                    ok = false;
                    break;
            }
            return new JObject { ["message_data"] = new JObject { ["status"] = ok ? 1 : 2, ["data"] = data } };
        }

        List<JObject> GiftsOf(string user)
        {
            if (user == null) return new List<JObject>();
            if (!gifts.ContainsKey(user)) gifts[user] = new List<JObject>();
            return gifts[user];
        }

        static void Keep(Dictionary<string, Dictionary<string, long>> board, string key, string user, long score)
        {
            if (key == null || user == null) return;
            if (!board.ContainsKey(key)) board[key] = new Dictionary<string, long>();
            board[key][user] = Math.Max(score, board[key].TryGetValue(user, out long old) ? old : long.MinValue);
        }

        static List<string> Friends(JObject msg, string self)
        {
            var ids = (msg["friend_list"] as JArray ?? new JArray()).Select(f => f.ToString()).ToList();
            if (self != null && !ids.Contains(self)) ids.Add(self);
            return ids;
        }

        JArray Board(Dictionary<string, Dictionary<string, long>> board, string key, List<string> only)
        {
            if (key == null || !board.TryGetValue(key, out var scores)) return new JArray();
            return new JArray(scores.Where(s => only == null || only.Contains(s.Key)).OrderByDescending(s => s.Value)
                .Select(s => new JObject { ["fbid"] = s.Key, ["name"] = names.TryGetValue(s.Key, out string n) ? n : "", ["score"] = s.Value }));
        }
    }

    sealed class AnalyticsApi
    {
        const int Success = 301, Failure = 302, Campaigns = 6, kOfferLevel = 3;
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        readonly HashSet<string> offered = new HashSet<string>();

        public JObject Answer(int type, JObject common, JObject msg)
        {
            if (type < 1 || type > 6) return new JObject { ["status"] = Failure, ["data"] = new JObject() };
            var data = new JObject();
            if (type == 1)
            {
                string device = Json.Str(common, "device_id") ?? "";
                if (!tokens.TryGetValue(device, out string token)) tokens[device] = token = Guid.NewGuid().ToString("N");
                data["token"] = token;
            }
            if (type == Campaigns && Json.Str(msg["campaign"] as JObject, "what") == "special_offers" && Json.Num(msg["campaign"] as JObject, "level") >= kOfferLevel && offered.Add(Json.Str(common, "device_id") ?? ""))
                data["special_offers"] = new JObject
                {
                    ["501"] = new JObject
                    {
                        ["special_offer"] = new JArray(new JObject
                        {
                            ["offer_type"] = 2, ["advanced_offer_type"] = 0, ["name"] = "special_offer_combo", ["analytics_name"] = "combo_offer_501",
                            ["goldbar_count"] = 50, ["star_count"] = 1000, ["price"] = 4.99, ["percentage"] = 60, ["duration"] = 1440, ["priority"] = 1,
                            ["android_id"] = "com.garvitra.fantasticchefs.offerpack1"
                        })
                    }
                };
            return new JObject { ["status"] = Success, ["data"] = data };
        }
    }
}
