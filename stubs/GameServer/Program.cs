// Stands in for the game's server: players, sessions, progress, saves and each player's data kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

class Player
{
    public string Id, Device, Nick = "", Avatar = "";
    public int FirstSession;
    public int LastLoginDay = -1;
    public int Elo;
    public Dictionary<string, string> Links = new Dictionary<string, string>();
    public Dictionary<string, (string Body, int Time)> Saves = new Dictionary<string, (string, int)>();
    public Dictionary<string, int> Progress = new Dictionary<string, int>();
    public HashSet<string> ClaimedQuests = new HashSet<string>();
    public List<JsonObject> Inbox = new List<JsonObject>();
    public List<string> Purchases = new List<string>();
    public List<string> Log = new List<string>();
    public HashSet<string> Friends = new HashSet<string>();
    public HashSet<string> Invited = new HashSet<string>();
    public string ClanId;
    public int DronePrize;
    // The player's model as the client's GameDynamicModel reads it, and the resources kept for the player.
    public JsonObject Data;
    public Dictionary<string, int> Resources = new Dictionary<string, int>();
}

class Clan
{
    public string Id, Name, Description = "", LeaderId;
    public List<Player> Members = new List<Player>();
    public JsonObject Visuals = new JsonObject();
}

class Failure : Exception
{
    public int Code;
    public Failure(int code) { Code = code; }
}

static class GameServer
{
    // Codes of ErrorCodesInverse.cs.
    const int ResultOK = 1, ResultCallError = 2, UnexpectedException = 3, BadParameters = 11, ClientVersionRequireUpdate = 12, SessionNotFound = 100;
    const int InAppInvalidReceipt = 803, UsedOrInvalidNick = 900, QuestsAlreadyClaimed = 1103, InBoxMessageNotFound = 1201;
    const int ChestsInvalidInstanceId = 1813;
    const int LinkAlreadyExists = 1901, LinkDoesNotExist = 1902;
    const int ClanCreateInvalidName = 1701, ClanCreateNameAlreadyUsed = 1702, ClanUserAlreadyBelongsToAClan = 1705, ClanNotInClan = 1707, ClanNotEnoughtPermissions = 1708, ClanDoesNotExists = 1709, ClanJoinMemberLimitReached = 1710;
    const int ClanMaxMembers = 30;
    const int FriendsInvalidUser = 1500, FriendsUserAlreadyFriend = 1502, FriendsUserAlreadyPending = 1503, FriendsUserNotPending = 1504, FriendsNotFriends = 1506;

    const string GameDataBundle = "gamedata";

    static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    static readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
    static readonly Dictionary<string, Clan> clans = new Dictionary<string, Clan>();
    static readonly List<JsonObject> chat = new List<JsonObject>();
    static int clockOffset;
    static double minVersion;
    static int nextId = 1;
    static readonly Random random = new Random();

    static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + clockOffset;

    static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: GameServer PORT [CLOCK_OFFSET_SECONDS [MIN_VERSION]]");
            return 2;
        }
        if (args.Length > 1) clockOffset = int.Parse(args[1]);
        if (args.Length > 2) minVersion = double.Parse(args[2], CultureInfo.InvariantCulture);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            var context = listener.GetContext();
            string command = context.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonObject reply;
            lock (players)
            {
                try
                {
                    var request = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
                    reply = Answer(command, request);
                    reply["result"] = ResultOK;
                    reply["errorCode"] = ResultOK;
                }
                catch (Failure failure)
                {
                    reply = new JsonObject { ["result"] = ResultCallError, ["errorCode"] = failure.Code };
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(command + ": " + e.Message);
                    reply = new JsonObject { ["result"] = ResultCallError, ["errorCode"] = UnexpectedException };
                }
                reply["time"] = Now;
            }
            Console.WriteLine(command + " -> " + reply["errorCode"]);
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Param(JsonObject request, string name, bool required = true)
    {
        var value = request[name];
        if (value == null && required) throw new Failure(BadParameters);
        return value == null ? null : value is JsonValue ? value.ToString() : value.ToJsonString();
    }

    static JsonObject Answer(string command, JsonObject request)
    {
        switch (command.ToLowerInvariant())
        {
            case "user/login":
                // The player of the local user id that the client sends; without one, a new player.
                CheckVersion(request);
                string device = Param(request, "device");
                players.TryGetValue(Param(request, "id_user", false) ?? "", out Player known);
                return Login(known ?? Register(device));
            case "user/register":
                CheckVersion(request);
                return Login(Register(Param(request, "device")));
            case "user/echo":
                return new JsonObject { ["echo"] = request.DeepClone() };
            case "combatlog/refreshdata":
                // Asked by the player's id, without a session: the server keeps no fights, so the log is empty.
                if (!players.ContainsKey(Param(request, "id_user"))) throw new Failure(BadParameters);
                return new JsonObject { ["entries"] = new JsonArray() };
        }

        string session = Param(request, "session", false);
        if (session == null || !sessions.TryGetValue(session, out Player player)) throw new Failure(SessionNotFound);
        player.Log.Add(command);

        switch (command.ToLowerInvariant())
        {
            case "user/updatenick":
                string nick = Param(request, "nick");
                if (nick.Trim().Length == 0 || players.Values.Any(p => p != player && p.Nick == nick)) throw new Failure(UsedOrInvalidNick);
                player.Nick = nick;
                return new JsonObject { ["nick"] = nick };
            case "user/updatelink":
                string linkId = Param(request, "id");
                if (players.Values.Any(p => p != player && p.Links.ContainsValue(linkId))) throw new Failure(LinkAlreadyExists);
                player.Links[Param(request, "social_network")] = linkId;
                return new JsonObject();
            case "user/checklink":
                string checkId = Param(request, "id");
                var linked = players.Values.FirstOrDefault(p => p.Links.ContainsValue(checkId));
                if (linked == null) throw new Failure(LinkDoesNotExist);
                return new JsonObject { ["id_user"] = linked.Id };
            case "user/changeavatar":
                player.Avatar = Param(request, "avatar");
                return new JsonObject { ["avatar"] = player.Avatar };
            case "user/refreshranking":
                // The players by their score (elo), best first.
                var ranking = new JsonArray();
                foreach (var p in players.Values.OrderByDescending(p => p.Elo))
                    ranking.Add(new JsonObject { ["id_user"] = p.Id, ["nick"] = p.Nick, ["ranking_score"] = p.Elo });
                return new JsonObject { ["ranking"] = new JsonObject { ["ranking"] = ranking } };
            case "friends/invite":
                var invited = Other(player, request);
                if (player.Friends.Contains(invited.Id)) throw new Failure(FriendsUserAlreadyFriend);
                if (!player.Invited.Add(invited.Id)) throw new Failure(FriendsUserAlreadyPending);
                return new JsonObject();
            case "friends/accept":
                var inviter = Other(player, request);
                if (!inviter.Invited.Remove(player.Id)) throw new Failure(FriendsUserNotPending);
                inviter.Friends.Add(player.Id);
                player.Friends.Add(inviter.Id);
                return new JsonObject();
            case "friends/cancel":
                if (!player.Invited.Remove(Other(player, request).Id)) throw new Failure(FriendsUserNotPending);
                return new JsonObject();
            case "friends/remove":
                var friend = Other(player, request);
                if (!player.Friends.Remove(friend.Id)) throw new Failure(FriendsNotFriends);
                friend.Friends.Remove(player.Id);
                return new JsonObject();
            case "friends/refresh":
                // Friends, the invitations sent and received, and the players that are none of these.
                var friends = new JsonObject
                {
                    ["friends"] = Ids(player.Friends), ["invited"] = Ids(player.Invited),
                    ["pending"] = Ids(players.Values.Where(p => p.Invited.Contains(player.Id)).Select(p => p.Id))
                };
                var suggested = players.Values.Where(p => p != player && !player.Friends.Contains(p.Id) && !player.Invited.Contains(p.Id)).Select(p => p.Id);
                return new JsonObject { ["friends"] = friends, ["suggested_friends"] = new JsonObject { ["users"] = Ids(suggested) } };
            case "clan/createclan":
                string clanName = Param(request, "name").Trim();
                if (player.ClanId != null) throw new Failure(ClanUserAlreadyBelongsToAClan);
                if (clanName.Length == 0) throw new Failure(ClanCreateInvalidName);
                if (clans.Values.Any(c => string.Equals(c.Name, clanName, StringComparison.OrdinalIgnoreCase))) throw new Failure(ClanCreateNameAlreadyUsed);
                var created = new Clan { Id = Param(request, "clanId"), Name = clanName, Description = Param(request, "description", false) ?? "", LeaderId = player.Id };
                if (request["visuals"] is JsonObject createdVisuals) created.Visuals = (JsonObject)createdVisuals.DeepClone();
                clans[created.Id] = created;
                created.Members.Add(player);
                player.ClanId = created.Id;
                return new JsonObject { ["clan"] = ClanJson(created) };
            case "clan/findclan":
                string fuzzyName = Param(request, "fuzzyName");
                return ClansJson(clans.Values.Where(c => c.Name.Contains(fuzzyName, StringComparison.OrdinalIgnoreCase)));
            case "clan/getclaninfo":
                return new JsonObject { ["clan"] = ClanJson(FindClan(request)) };
            case "clan/joinclan":
                var joined = FindClan(request);
                if (player.ClanId != null) throw new Failure(ClanUserAlreadyBelongsToAClan);
                if (joined.Members.Count >= ClanMaxMembers) throw new Failure(ClanJoinMemberLimitReached);
                joined.Members.Add(player);
                player.ClanId = joined.Id;
                return new JsonObject { ["clan"] = ClanJson(joined) };
            case "clan/leaveclan":
                var left = OwnClan(player);
                left.Members.Remove(player);
                player.ClanId = null;
                // The oldest member leads when the leader leaves; the last one out closes the clan.
                if (left.Members.Count == 0) clans.Remove(left.Id);
                else if (left.LeaderId == player.Id) left.LeaderId = left.Members[0].Id;
                return new JsonObject();
            case "clan/kickplayer":
                var kicking = OwnClan(player);
                if (kicking.LeaderId != player.Id) throw new Failure(ClanNotEnoughtPermissions);
                var kicked = kicking.Members.FirstOrDefault(m => m.Id == Param(request, "memberId") && m != player);
                if (kicked == null) throw new Failure(ClanNotInClan);
                kicking.Members.Remove(kicked);
                kicked.ClanId = null;
                return new JsonObject();
            case "save/savedata":
                player.Saves[Param(request, "data_name")] = (Param(request, "body"), int.Parse(Param(request, "data_time", false) ?? Now.ToString()));
                return new JsonObject();
            case "save/loaddata":
                player.Saves.TryGetValue(Param(request, "data_name"), out var save);
                return new JsonObject { ["body"] = save.Body ?? "", ["data_time"] = save.Time };
            case "gamedata/refresh":
                // The game data this server holds: the bundle built beside it (GameServer.csproj).
                string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Bundles", GameDataBundle + ".json"));
                string crc = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
                return new JsonObject { ["bundle"] = GameDataBundle, ["crc"] = crc, ["data"] = data };
            case "progress/set":
                string chapter = Param(request, "chapter");
                player.Progress[chapter] = int.Parse(Param(request, "level"));
                return new JsonObject { ["chapter"] = chapter, ["level"] = player.Progress[chapter] };
            case "inapp/purchase":
                // No store can be asked whether the receipt was paid, so no purchase is granted.
                throw new Failure(InAppInvalidReceipt);
            case "inapp/testtid":
                return new JsonObject { ["tid"] = Param(request, "tid"), ["v"] = false };
            case "ingame/purchase":
                player.Purchases.Add(Param(request, "ingame"));
                return new JsonObject { ["inGame"] = Param(request, "ingame") };
            case "quests/claim":
                string quest = Param(request, "quest_group") + "/" + Param(request, "quest_id");
                if (!player.ClaimedQuests.Add(quest)) throw new Failure(QuestsAlreadyClaimed);
                return new JsonObject();
            case "quests/refresh":
                return new JsonObject { ["claimed"] = new JsonArray(player.ClaimedQuests.Select(q => (JsonNode)q).ToArray()) };
            case "chat/addmessage":
                chat.Add(new JsonObject { ["id_user"] = player.Id, ["nick"] = player.Nick, ["message"] = Param(request, "message"), ["time"] = Now });
                return new JsonObject();
            case "chat/gethistory":
                return new JsonObject { ["messages"] = new JsonArray(chat.Select(m => m.DeepClone()).ToArray()) };
            case "inbox/refresh":
                return new JsonObject { ["messages"] = new JsonArray(player.Inbox.Select(m => m.DeepClone()).ToArray()) };
            case "inbox/claim":
                string messageId = Param(request, "id");
                var message = player.Inbox.FirstOrDefault(m => (string)m["id"] == messageId);
                if (message == null) throw new Failure(InBoxMessageNotFound);
                player.Inbox.Remove(message);
                return new JsonObject { ["id"] = messageId };
            case "gacha/spinlaunch":
                return Prizes(player, Spin(Param(request, "spin")));
            case "chests/startopen":
                Chest(Param(request, "id"));
                return new JsonObject { ["prizes"] = new JsonArray() };
            case "chests/openinstantly":
            case "chests/finishopen":
            case "chests/finishopenfree":
            case "chests/finishopeninstantly":
                return new JsonObject { ["prizes"] = Chest(Param(request, "id"))["prizes"].DeepClone() };
            case "user/dronekill":
                // The VIP airship's prize: rolled here and kept until the player claims it.
                player.DronePrize = random.Next(5, 21);
                return new JsonObject { ["prizeGems"] = player.DronePrize };
            case "user/droneclaim":
                if (player.DronePrize <= 0) throw new Failure(BadParameters);
                var claimed = new JsonObject { ["prizeGems"] = player.DronePrize };
                player.DronePrize = 0;
                return claimed;
            case "sales/purchase":
                // A sale gives card_amounts[rarity] cards of each rarity, drawn as a spin's are.
                var sale = GameData("salesInfo")[Param(request, "sale")];
                if (sale == null) throw new Failure(BadParameters);
                player.Data["sales"].AsObject().Remove(Param(request, "sale"));
                return Prizes(player, Draw(sale["card_amounts"].AsArray()));
            default:
                // Commands whose answer the client does not read: kept in the player's log.
                return new JsonObject { ["command"] = command };
        }
    }

    static Player Other(Player player, JsonObject request)
    {
        if (!players.TryGetValue(Param(request, "id_friend"), out Player other) || other == player) throw new Failure(FriendsInvalidUser);
        return other;
    }

    static JsonObject GameData(string table) =>
        JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Bundles", GameDataBundle + ".json")))[table]?.AsObject() ?? new JsonObject();

    // The chest named by the client's id: the game data's chest of that id, or of the id before
    // an instance suffix ("WOODEN_2" is a WOODEN chest). Its prizes are {json, value} as the client reads them.
    static JsonObject Chest(string id)
    {
        var chest = GameData("chests").FirstOrDefault(c => id == c.Key || id.StartsWith(c.Key + "_")).Value;
        if (chest == null) throw new Failure(ChestsInvalidInstanceId);
        return chest.AsObject();
    }

    // A spin draws, for each rarity, amount_by_rarity[rarity] premium researches of that tier,
    // one fragment each: the prize's json is the research id.
    static JsonArray Spin(string id)
    {
        var spin = GameData("spins")[id];
        if (spin == null || !(bool)spin["active"]) throw new Failure(BadParameters);
        return Draw(spin["amount_by_rarity"].AsArray());
    }

    static JsonArray Draw(JsonArray amounts)
    {
        var researches = GameData("premiumResearches").Select(r => r.Value).ToList();
        var prizes = new JsonArray();
        for (int tier = 0; tier < amounts.Count; tier++)
        {
            var pool = researches.Where(r => (int)r["tier"] == tier).ToList();
            for (int i = 0; i < (int)amounts[tier] && pool.Count > 0; i++)
                prizes.Add(new JsonObject { ["json"] = (string)pool[random.Next(pool.Count)]["id"], ["value"] = 1 });
        }
        return prizes;
    }

    // Each prize's fragments go to the player's premium research of that id (one the player lacks
    // starts at level 0): they fill TokensNeeded[level], the first row of prices, level by level up
    // to max_level. The answer gives the prizes and the player's premium researches.
    static JsonObject Prizes(Player player, JsonArray prizes)
    {
        var researches = player.Data["premiumResearches"].AsObject();
        foreach (var prize in prizes)
        {
            string id = (string)prize["json"];
            var template = GameData("premiumResearches")[id];
            var research = researches[id] ?? (researches[id] = new JsonObject { ["templateId"] = id, ["level"] = 0, ["tokens"] = 0 });
            int level = (int)research["level"], tokens = (int)research["tokens"] + (int)prize["value"], max = (int)template["max_level"];
            var needed = template["prices"][0].AsArray();
            for (; level < max && tokens >= (double)needed[level]; level++) tokens -= (int)(double)needed[level];
            research["level"] = level;
            research["tokens"] = level < max ? tokens : 0;
        }
        return new JsonObject { ["prizes"] = prizes, ["dynamicData"] = new JsonObject { ["premiumResearches"] = researches.DeepClone() } };
    }

    // A client below the minimum version of the command line must update before it logs in.
    static void CheckVersion(JsonObject request)
    {
        if (double.Parse(Param(request, "version", false) ?? "0", CultureInfo.InvariantCulture) < minVersion) throw new Failure(ClientVersionRequireUpdate);
    }

    // The quests of each quest group of the game data: the first active_quests of its list that the
    // player has not claimed, with one progress entry per goal.
    static void AddQuests(Player player, JsonObject data)
    {
        var quests = new JsonObject();
        var groups = new JsonObject();
        foreach (var group in GameData("questGroups"))
        {
            var ids = group.Value["quests"].AsArray().Select(q => (string)q).Where(q => !player.ClaimedQuests.Contains(group.Key + "/" + q)).Take((int)group.Value["active_quests"]).ToList();
            foreach (string id in ids)
            {
                int goals = GameData("quests")[id]["goal_check"].AsArray().Count;
                JsonArray Goals(JsonNode value) => new JsonArray(Enumerable.Range(0, goals).Select(i => value.DeepClone()).ToArray());
                quests[id] = new JsonObject
                {
                    ["id"] = id, ["template_id"] = id, ["start_time"] = Now, ["progress"] = Goals(0),
                    ["visual_progress"] = Goals(""), ["goal_start_amount"] = Goals(0), ["goal_completed"] = Goals(false)
                };
            }
            groups[group.Key] = new JsonObject { ["id"] = group.Key, ["template_id"] = group.Key, ["quests"] = Ids(ids) };
        }
        data["quests"] = quests;
        data["questGroups"] = groups;
    }

    static int Seconds(JsonNode date) => (int)DateTimeOffset.Parse((string)date, CultureInfo.InvariantCulture).ToUnixTimeSeconds();

    static Clan FindClan(JsonObject request)
    {
        if (!clans.TryGetValue(Param(request, "clanId"), out Clan clan)) throw new Failure(ClanDoesNotExists);
        return clan;
    }

    static Clan OwnClan(Player player)
    {
        if (player.ClanId == null) throw new Failure(ClanNotInClan);
        return clans[player.ClanId];
    }

    static JsonObject ClanJson(Clan clan)
    {
        var members = new JsonObject();
        foreach (var m in clan.Members) members[m.Id] = new JsonObject { ["id"] = m.Id, ["nick"] = m.Nick, ["elo"] = m.Elo };
        return new JsonObject
        {
            ["id"] = clan.Id, ["name"] = clan.Name, ["description"] = clan.Description, ["leaderId"] = clan.LeaderId,
            ["members"] = members, ["visuals"] = clan.Visuals.DeepClone(), ["score"] = clan.Members.Sum(m => m.Elo),
            ["maxMembers"] = ClanMaxMembers, ["membersCount"] = clan.Members.Count
        };
    }

    static JsonObject ClansJson(IEnumerable<Clan> found)
    {
        var list = found.ToList();
        return new JsonObject { ["clans"] = new JsonArray(list.Select(c => (JsonNode)ClanJson(c)).ToArray()), ["clanIds"] = Ids(list.Select(c => c.Id)) };
    }

    static JsonArray Ids(IEnumerable<string> ids) => new JsonArray(ids.Select(id => (JsonNode)id).ToArray());

    static Player Register(string device)
    {
        var player = new Player { Id = "U" + nextId++, Device = device, FirstSession = Now };
        // The main character, of the game data's first character template, and the game data's
        // sales running now.
        var sales = new JsonObject();
        foreach (var sale in GameData("sales").Where(s => Seconds(s.Value["date_start"]) <= Now && Now < Seconds(s.Value["date_end"])))
        {
            sales[sale.Key] = new JsonObject
            {
                ["id"] = sale.Key, ["in_app"] = sale.Value["in_app"].DeepClone(), ["start_time"] = Seconds(sale.Value["date_start"]),
                ["end_time"] = Seconds(sale.Value["date_end"]), ["sale_description"] = sale.Value["sale_description"].DeepClone()
            };
        }
        player.Data = new JsonObject
        {
            ["characters"] = new JsonObject { ["MAIN_PLAYER"] = new JsonObject { ["id"] = "MAIN_PLAYER", ["templateId"] = GameData("characters").First().Key, ["level"] = 1, ["inventories"] = new JsonArray() } },
            ["sales"] = sales, ["premiumResearches"] = new JsonObject()
        };
        players[player.Id] = player;
        return player;
    }

    static JsonObject Login(Player player)
    {
        foreach (var old in sessions.Where(s => s.Value == player).Select(s => s.Key).ToList()) sessions.Remove(old);
        string session = Guid.NewGuid().ToString("N");
        sessions[session] = player;
        int today = Now / 86400;
        bool firstOfDay = player.LastLoginDay != today;
        player.LastLoginDay = today;
        var data = (JsonObject)player.Data.DeepClone();
        AddQuests(player, data);
        return new JsonObject
        {
            ["session"] = session,
            ["user"] = new JsonObject
            {
                ["id_user"] = player.Id, ["device"] = player.Device, ["nick"] = player.Nick, ["elo"] = player.Elo,
                ["first_session"] = player.FirstSession, ["isfirstSessionOfDay"] = firstOfDay,
                ["resources"] = new JsonObject(player.Resources.ToDictionary(r => r.Key, r => (JsonNode)r.Value))
            },
            ["dynamicData"] = data
        };
    }
}
