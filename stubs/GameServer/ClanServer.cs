// Stand-in for the clan (chef crew) server: bearer tokens, crews, members, join requests, chat messages and tournaments kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    enum ClanMessage
    {
        RefreshToken = 1, SearchClan, CreateOrEditClan, JoinClan, JoinClanAcknowledgement, DeleteRequestDocument, ClanDetails, MemberDetails,
        UpdatePlayerDetails, MemberStatusOrClanExit, GetMessages, SendMessage, ModifyOrDeleteMessage, GetGeneralLeaderboard, CreateTournament,
        GetTournamentIDs, GetTournament, UpdateTournamentDetails, GetTournamentLeaderBoard
    }

    sealed class ClanApi
    {
        const int Error = 0, Ok = 1, InvalidToken = 2, SessionExpired = 3, UnAuthorized = 4, InvalidClan = 5, AlreadyRequested = 6, HashUnchanged = 7;
        const int ResourceRequest = 3, CreditedResource = 5, WantsToJoin = 6;
        const int Claim = 1, Help = 2, Accept = 3, Reject = 4, Report = 5, LikeUnlike = 6;
        const int IntraClan = 1, InterClan = 2, Individual = 3, InterClanBoard = 2;
        const long TokenSeconds = 3600, OnlineSeconds = 300;
        /// GAME_SERVER_TOURNAMENT_SECONDS: a tournament created while it is set starts at once and ends after that many seconds.
        static long TournamentSeconds => long.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_TOURNAMENT_SECONDS"), out long s) ? s : 0;

        sealed class Member { public string Id, Name; public int Role, Level; public long Score, JoinedOn, SeenAt; }
        sealed class Message { public string Id, SenderId, SenderName, Text, For, RequestId; public int Type, Value; public long Time, DeleteAfter; public HashSet<string> Marks = new HashSet<string>(); }
        sealed class Clan
        {
            public string Id, Name, Description, Country; public int Type, Icon, Capacity, RequiredLevel, Version, ChatVersion;
            public List<Member> Members = new List<Member>(); public List<Message> Messages = new List<Message>();
            public long Score => Members.Sum(m => m.Score);
        }
        sealed class JoinRequest { public string Id, PlayerId, Name; public long Score; public Dictionary<string, int> Clans = new Dictionary<string, int>(); }
        sealed class Entry { public string Id, Name, ClanId; public long Score; public bool Claimed; }
        sealed class Tournament
        {
            public string Id; public int Template, Type, Participants; public long Target, Start, Seconds;
            public List<string> Clans = new List<string>(); public Dictionary<string, Entry> Entries = new Dictionary<string, Entry>();
            public bool Expired => Json.Now >= Start + Seconds;
        }

        readonly Dictionary<string, long> tokens = new Dictionary<string, long>();
        readonly Dictionary<string, Clan> clans = new Dictionary<string, Clan>();
        readonly Dictionary<string, JoinRequest> requests = new Dictionary<string, JoinRequest>();
        readonly List<Tournament> tournaments = new List<Tournament>();
        int ids;

        string NewId(string prefix) => prefix + (++ids);

        public JObject Answer(int type, JObject common, JObject msg, string authorization)
        {
            var reply = new JObject();
            reply["status"] = Check((ClanMessage)type, authorization, reply) ?? Handle((ClanMessage)type, common, msg, reply);
            return new JObject { ["message_data"] = reply };
        }

        int? Check(ClanMessage type, string authorization, JObject reply)
        {
            if (type == ClanMessage.RefreshToken)
            {
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = Json.Now;
                reply["token"] = token;
                return Ok;
            }
            string given = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7).Trim() : null;
            if (given == null || !tokens.TryGetValue(given, out long issued)) return InvalidToken;
            if (Json.Now - issued > TokenSeconds) { tokens.Remove(given); return SessionExpired; }
            return null;
        }

        int Handle(ClanMessage type, JObject common, JObject msg, JObject reply)
        {
            string uid = Json.Str(common, "unique_id") ?? "";
            string playerId = Json.Str(msg, "player_id");
            clans.TryGetValue(Json.Str(msg, "clan_id") ?? "", out Clan clan);
            Member self = clan?.Members.Find(m => m.Id == (playerId ?? uid));
            if (self != null) self.SeenAt = Json.Now;
            switch (type)
            {
                case ClanMessage.SearchClan:
                {
                    string name = Json.Str(msg, "name"), id = Json.Str(msg, "clan_id"), country = Json.Str(msg, "country");
                    int clanType = (int)Json.Num(msg, "clan_type");
                    var found = clans.Values.Where(c => (id == null || c.Id == id) && (name == null || c.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                        && (country == null || c.Country == country) && (clanType == 0 || c.Type == clanType)).OrderByDescending(c => c.Score);
                    reply["clans"] = new JArray(Page(found, msg).Select(c => ClanJson(c, false)));
                    return Ok;
                }
                case ClanMessage.CreateOrEditClan:
                {
                    if (clan == null && Json.Str(msg, "clan_id") != null) return InvalidClan;
                    if (clan == null)
                    {
                        if (string.IsNullOrWhiteSpace(Json.Str(msg, "name"))) return Error;
                        if (MemberAnywhere(uid) != null) return UnAuthorized;
                        clan = new Clan { Id = NewId("clan") };
                        clans[clan.Id] = clan;
                        self = AddMember(clan, uid, Json.Str(msg, "user_name"), Json.Num(msg, "score"), 2);
                        DropRequest(Json.Str(msg, "request_id"));
                    }
                    else if (self == null || self.Role != 2) return UnAuthorized;
                    clan.Name = Json.Str(msg, "name") ?? clan.Name;
                    clan.Description = Json.Str(msg, "description") ?? clan.Description;
                    clan.Country = Json.Str(msg, "country") ?? clan.Country;
                    clan.Type = (int)Json.Num(msg, "clan_type");
                    clan.Icon = (int)Json.Num(msg, "icon_id");
                    clan.Capacity = Json.Num(msg, "capacity") > 0 ? (int)Json.Num(msg, "capacity") : Math.Max(clan.Capacity, 50);
                    clan.RequiredLevel = (int)Json.Num(msg, "required_level");
                    clan.Version++;
                    return Details(clan, self, reply);
                }
                case ClanMessage.JoinClan:
                {
                    if (clan == null) return InvalidClan;
                    if (MemberAnywhere(uid) != null) return UnAuthorized;
                    if (clan.Members.Count >= clan.Capacity || Json.Num(common, "level_num") < clan.RequiredLevel) return Error;
                    if (clan.Type == 1)
                    {
                        DropRequest(Json.Str(msg, "request_id"));
                        return Details(clan, AddMember(clan, uid, Json.Str(msg, "user_name"), Json.Num(msg, "score"), 1), reply);
                    }
                    if (!requests.TryGetValue(Json.Str(msg, "request_id") ?? "", out JoinRequest request) || request.PlayerId != uid)
                        requests[(request = new JoinRequest { Id = NewId("request"), PlayerId = uid }).Id] = request;
                    if (request.Clans.ContainsKey(clan.Id)) return AlreadyRequested;
                    request.Name = Json.Str(msg, "user_name");
                    request.Score = Json.Num(msg, "score");
                    request.Clans[clan.Id] = 0;
                    Post(clan, new Message { Type = WantsToJoin, SenderId = uid, SenderName = request.Name, Text = Json.Str(msg, "message"), RequestId = request.Id });
                    reply["request_id"] = request.Id;
                    reply["requested_clan_id"] = clan.Id;
                    return Ok;
                }
                case ClanMessage.JoinClanAcknowledgement:
                {
                    requests.TryGetValue(Json.Str(msg, "request_id") ?? "", out JoinRequest request);
                    reply["acknowledgements"] = new JArray((request?.Clans ?? new Dictionary<string, int>()).Select(c => new JObject
                    {
                        ["clan_id"] = c.Key, ["player_id"] = c.Value == 1 ? request.PlayerId : null, ["status"] = c.Value
                    }));
                    return Ok;
                }
                case ClanMessage.DeleteRequestDocument:
                    return DropRequest(Json.Str(msg, "request_id")) ? Ok : Error;
                case ClanMessage.ClanDetails:
                    return clan == null ? InvalidClan : Details(clan, self, reply);
                case ClanMessage.MemberDetails:
                {
                    if (clan == null) return InvalidClan;
                    var wanted = (msg["member_ids"] as JArray)?.Select(m => m.ToString()).ToList();
                    reply["members"] = new JArray(clan.Members.Where(m => wanted == null || wanted.Contains(m.Id)).Select(MemberJson));
                    return Ok;
                }
                case ClanMessage.UpdatePlayerDetails:
                    if (clan == null) return InvalidClan;
                    if (self == null) return UnAuthorized;
                    self.Score += Json.Num(msg, "score");
                    if (Json.Num(msg, "level") > 0) self.Level = (int)Json.Num(msg, "level");
                    if (!string.IsNullOrEmpty(Json.Str(msg, "user_name"))) self.Name = Json.Str(msg, "user_name");
                    clan.Version++;
                    return Ok;
                case ClanMessage.MemberStatusOrClanExit:
                {
                    if (clan == null) return InvalidClan;
                    if (self == null) return UnAuthorized;
                    int role = (int)Json.Num(msg, "role");
                    Member target = clan.Members.Find(m => m.Id == Json.Str(msg, "member_id"));
                    if (target == null) return Error;
                    if (target == self && role == 0)
                    {
                        clan.Members.Remove(self);
                        if (clan.Members.Count == 0) clans.Remove(clan.Id);
                        else if (!clan.Members.Any(m => m.Role == 2)) clan.Members.OrderBy(m => m.JoinedOn).First().Role = 2;
                        clan.Version++;
                        return Ok;
                    }
                    if (self.Role != 2 || target == self) return UnAuthorized;
                    if (role == -1) clan.Members.Remove(target);
                    else if (role == 1 || role == 2) target.Role = role;
                    else return Error;
                    clan.Version++;
                    return Details(clan, self, reply);
                }
                case ClanMessage.GetMessages:
                {
                    if (clan == null) return InvalidClan;
                    if (self == null) return UnAuthorized;
                    long now = Json.Now;
                    if (clan.Messages.RemoveAll(m => m.DeleteAfter != 0 && m.DeleteAfter <= now) > 0) clan.ChatVersion++;
                    string hash = clan.Id + ":" + clan.ChatVersion;
                    reply["server_time"] = now;
                    int messageType = (int)Json.Num(msg, "message_type");
                    if (messageType == 0 && Json.Num(msg, "page_no") <= 1 && Json.Str(msg, "chat_hash") == hash) return HashUnchanged;
                    var visible = clan.Messages.Where(m => (m.For == null || m.For == self.Id) && (messageType == 0 || m.Type == messageType)).Reverse();
                    reply["chat_hash"] = hash;
                    reply["messages"] = new JArray(Page(visible, msg).Reverse().Select(MessageJson));
                    return Ok;
                }
                case ClanMessage.SendMessage:
                {
                    if (clan == null) return InvalidClan;
                    if (self == null) return UnAuthorized;
                    long expiry = Json.Num(msg, "expiry_duration");
                    Post(clan, new Message
                    {
                        Type = (int)Json.Num(msg, "message_type"), SenderId = self.Id, SenderName = self.Name, Text = Json.Str(msg, "message"),
                        Value = (int)Json.Num(msg, "value"), DeleteAfter = expiry > 0 ? Json.Now + expiry : 0
                    });
                    return Ok;
                }
                case ClanMessage.ModifyOrDeleteMessage:
                    if (clan == null) return InvalidClan;
                    return self == null ? UnAuthorized : Modify(clan, self, clan.Messages.Find(m => m.Id == Json.Str(msg, "target_message_id")), (int)Json.Num(msg, "modification_type"), Json.Str(msg, "player_name"));
                case ClanMessage.GetGeneralLeaderboard:
                {
                    string country = Json.Str(msg, "country");
                    var ranked = clans.Values.Where(c => country == null || c.Country == country).OrderByDescending(c => c.Score);
                    reply["leaderboard"] = new JArray(Page(ranked, msg).Select(c => Board(c.Id, c.Name, c.Id, c.Icon, c.Score, 0, false)));
                    return Ok;
                }
                case ClanMessage.CreateTournament:
                    return CreateTournament(clan, self, uid, msg, reply);
                case ClanMessage.GetTournamentIDs:
                    if (clan == null) return InvalidClan;
                    reply["tournaments"] = new JArray(tournaments.Where(t => t.Clans.Contains(clan.Id)).Select(t => new JObject { ["tournament_id"] = t.Id, ["template_id"] = t.Template }));
                    return Ok;
                case ClanMessage.GetTournament:
                {
                    Tournament t = tournaments.Find(x => x.Id == Json.Str(msg, "tournament_id"));
                    if (t == null) return Error;
                    long score = t.Type == Individual ? (t.Entries.TryGetValue(playerId ?? uid, out Entry own) ? own.Score : 0) : ClanScore(t, clan?.Id);
                    reply["tournament_detail"] = new JObject
                    {
                        ["tournament_id"] = t.Id, ["template_id"] = t.Template, ["tournament_type"] = t.Type, ["expired"] = t.Expired,
                        ["unlock_time"] = t.Start + t.Seconds - (t.Seconds + 59) / 60 * 60, ["duration"] = (t.Seconds + 59) / 60, ["score"] = score, ["target"] = t.Target
                    };
                    return Ok;
                }
                case ClanMessage.UpdateTournamentDetails:
                {
                    Tournament t = tournaments.Find(x => x.Id == Json.Str(msg, "tournament_id"));
                    if (t == null || playerId == null) return Error;
                    if (t.Type != Individual && (clan == null || self == null || !t.Clans.Contains(clan.Id))) return UnAuthorized;
                    t.Entries.TryGetValue(playerId, out Entry entry);
                    if (msg["claim_reward"] is JValue claim && (bool)claim)
                    {
                        long reached = t.Type == Individual ? entry?.Score ?? 0 : ClanScore(t, clan.Id);
                        if (entry == null && t.Type == IntraClan && self.JoinedOn < t.Start + t.Seconds) t.Entries[playerId] = entry = new Entry { Id = playerId, Name = self.Name, ClanId = clan.Id };
                        if (entry == null || entry.Claimed || (entry.Score <= 0 && t.Type != IntraClan) || !t.Expired || (t.Target != long.MaxValue && reached < t.Target)) return Error;
                        entry.Claimed = true;
                        return Ok;
                    }
                    if (t.Expired) return Error;
                    if (entry == null) t.Entries[playerId] = entry = new Entry { Id = playerId, ClanId = clan?.Id };
                    entry.Name = Json.Str(msg, "player_name") ?? self?.Name ?? entry.Name;
                    entry.Score += Json.Num(msg, "score");
                    return Ok;
                }
                case ClanMessage.GetTournamentLeaderBoard:
                {
                    Tournament t = tournaments.Find(x => x.Id == Json.Str(msg, "tournament_id"));
                    if (t == null) return Error;
                    IEnumerable<JObject> rows;
                    if (t.Type == Individual)
                        rows = t.Entries.Values.Select(e => Board(e.Id, e.Name, null, 0, e.Score, 0, e.Claimed));
                    else if (Json.Num(msg, "leaderboard_type") == InterClanBoard)
                        rows = t.Clans.Where(clans.ContainsKey).Select(id => clans[id]).Select(c => Board(c.Id, c.Name, c.Id, c.Icon, ClanScore(t, c.Id), 0, false));
                    else if (clan == null) return InvalidClan;
                    else
                        rows = clan.Members.Select(m => t.Entries.TryGetValue(m.Id, out Entry e) && e.ClanId == clan.Id
                            ? Board(m.Id, m.Name, clan.Id, clan.Icon, e.Score, m.Level, e.Claimed) : Board(m.Id, m.Name, clan.Id, clan.Icon, 0, m.Level, false));
                    reply["leaderboard"] = new JArray(rows.OrderByDescending(r => (long)r["score"]));
                    return Ok;
                }
            }
            return Error;
        }

        int CreateTournament(Clan clan, Member self, string uid, JObject msg, JObject reply)
        {
            int type = (int)Json.Num(msg, "tournament_type"), template = (int)Json.Num(msg, "template_id");
            string player = Json.Str(msg, "unique_id") ?? uid;
            if (template <= 0 || type < IntraClan || type > Individual) return Error;
            if (type != Individual && (clan == null || self == null)) return UnAuthorized;
            bool Mine(Tournament t) => t.Template == template && t.Type == type && (type == Individual ? t.Entries.ContainsKey(player) : t.Clans.Contains(clan.Id));
            bool Open(Tournament t) => t.Template == template && t.Type == type && type != IntraClan && !t.Expired
                && (type == Individual ? t.Entries.Count : t.Clans.Count) < Math.Max(1, t.Participants);
            Tournament found = tournaments.Find(Mine) ?? tournaments.Find(Open);
            if (found == null)
            {
                long start = Json.Num(msg, "start_time") > 0 && TournamentSeconds <= 0 ? Json.Num(msg, "start_time") : Json.Now;
                found = new Tournament
                {
                    Id = NewId("tournament"), Template = template, Type = type, Target = Json.Num(msg, "target"), Start = start,
                    Seconds = TournamentSeconds > 0 ? TournamentSeconds : Json.Num(msg, "duration") * 60, Participants = (int)Json.Num(msg, "participant_count")
                };
                if (found.Expired) return Error;
                tournaments.Add(found);
            }
            if (type == Individual && !found.Entries.ContainsKey(player)) found.Entries[player] = new Entry { Id = player, Name = Json.Str(msg, "player_name") };
            if (type != Individual && !found.Clans.Contains(clan.Id)) found.Clans.Add(clan.Id);
            reply["tournament_id"] = found.Id;
            return Ok;
        }

        int Modify(Clan clan, Member self, Message target, int change, string playerName)
        {
            if (target == null) return Error;
            switch (change)
            {
                case Claim:
                    if (target.Type != CreditedResource || target.For != self.Id) return Error;
                    clan.Messages.Remove(target);
                    break;
                case Help:
                    if (target.Type != ResourceRequest || target.SenderId == self.Id || target.Marks.Contains(self.Id) || target.Marks.Count >= Math.Max(1, target.Value)) return Error;
                    target.Marks.Add(self.Id);
                    Post(clan, new Message { Type = CreditedResource, For = target.SenderId, SenderId = self.Id, SenderName = playerName ?? self.Name, Text = target.Text, Value = 1, DeleteAfter = target.DeleteAfter });
                    break;
                case Accept:
                case Reject:
                    if (target.Type != WantsToJoin || self.Role != 2 || !requests.TryGetValue(target.RequestId ?? "", out JoinRequest request)) return Error;
                    bool accept = change == Accept && clan.Members.Count < clan.Capacity && MemberAnywhere(request.PlayerId) == null;
                    request.Clans[clan.Id] = accept ? 1 : 2;
                    if (accept) AddMember(clan, request.PlayerId, request.Name, request.Score, 1);
                    clan.Messages.Remove(target);
                    break;
                case Report:
                    target.Marks.Add("report:" + self.Id);
                    break;
                case LikeUnlike:
                    if (!target.Marks.Remove(self.Id)) target.Marks.Add(self.Id);
                    target.Value = target.Marks.Count;
                    break;
                default:
                    return Error;
            }
            clan.ChatVersion++;
            return Ok;
        }

        int Details(Clan clan, Member self, JObject reply)
        {
            reply["clan_info"] = ClanJson(clan, true);
            reply["clan_status"] = new JObject { ["clan_hash"] = clan.Id + ":" + clan.Version, ["player_id"] = self?.Id };
            return Ok;
        }

        Member AddMember(Clan clan, string id, string name, long score, int role)
        {
            var m = new Member { Id = id, Name = name, Score = score, Role = role, JoinedOn = Json.Now, SeenAt = Json.Now };
            clan.Members.Add(m);
            clan.Version++;
            return m;
        }

        Member MemberAnywhere(string id) => clans.Values.SelectMany(c => c.Members).FirstOrDefault(m => m.Id == id);

        bool DropRequest(string id)
        {
            if (id == null || !requests.Remove(id)) return false;
            foreach (Clan c in clans.Values) if (c.Messages.RemoveAll(m => m.RequestId == id) > 0) c.ChatVersion++;
            return true;
        }

        void Post(Clan clan, Message message)
        {
            message.Id = NewId("message");
            message.Time = Json.Now;
            clan.Messages.Add(message);
            clan.ChatVersion++;
        }

        static IEnumerable<T> Page<T>(IEnumerable<T> items, JObject msg)
        {
            int count = Json.Num(msg, "search_count") > 0 ? (int)Json.Num(msg, "search_count") : 20;
            return items.Skip((int)Math.Max(0, Json.Num(msg, "page_no") - 1) * count).Take(count).ToList();
        }

        static long ClanScore(Tournament t, string clanId) => t.Entries.Values.Where(e => clanId != null && e.ClanId == clanId).Sum(e => e.Score);

        static JObject Board(string id, string name, string clanId, int icon, long score, int level, bool claimed) => new JObject
        {
            ["id"] = id, ["name"] = name, ["clan_id"] = clanId, ["icon_id"] = icon, ["score"] = score, ["level"] = level, ["reward_claimed"] = claimed
        };

        static JObject ClanJson(Clan c, bool withMembers)
        {
            var o = new JObject
            {
                ["clan_id"] = c.Id, ["name"] = c.Name, ["description"] = c.Description, ["icon_id"] = c.Icon, ["score"] = c.Score, ["clan_type"] = c.Type,
                ["country"] = c.Country, ["capacity"] = c.Capacity, ["required_level"] = c.RequiredLevel, ["member_count"] = c.Members.Count
            };
            if (withMembers) o["members"] = new JArray(c.Members.Select(MemberJson));
            return o;
        }

        static JObject MemberJson(Member m) => new JObject
        {
            ["player_id"] = m.Id, ["name"] = m.Name, ["role"] = m.Role, ["score"] = m.Score, ["joined_on"] = m.JoinedOn, ["is_online"] = Json.Now - m.SeenAt < OnlineSeconds
        };

        static JObject MessageJson(Message m) => new JObject
        {
            ["message_id"] = m.Id, ["sender_id"] = m.SenderId, ["sender_name"] = m.SenderName, ["message_type"] = m.Type, ["message"] = m.Text,
            ["value"] = m.Value, ["time_stamp"] = m.Time, ["delete_after"] = m.DeleteAfter
        };
    }
}
