// Stand-in for the game's server (which can't be had here): every path the game calls, answered from
// seed.json, with what the game posts (favourites, scores, calories, medals, coupons) kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    internal sealed class Routes
    {
        readonly GameServer server;
        readonly JsonObject seed;
        readonly object gate = new object();
        readonly List<KeyValuePair<string, Func<Request, Reply>>> table = new List<KeyValuePair<string, Func<Request, Reply>>>();
        readonly Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
        readonly List<string> logs = new List<string>();
        bool member;
        int orderNo;

        /// <summary>What one player has posted.</summary>
        sealed class PlayerState
        {
            public readonly Dictionary<string, string> Favourites = new Dictionary<string, string>();   // NetID -> favTime
            public readonly Dictionary<string, int> Best = new Dictionary<string, int>();               // NetID -> best score
            public readonly Dictionary<DateTime, int> Calories = new Dictionary<DateTime, int>();       // day -> calories
            public readonly HashSet<string> Claimed = new HashSet<string>();                           // taskId|datePeriod
            public readonly Dictionary<int, JsonObject> Coupons = new Dictionary<int, JsonObject>();  // couponId -> as received
            public string Device;                                                                        // the registered box
            public int Coin;
            public string Plan, PlanNextWeek = "";                                                     // plan flags
            public DateTime PlanChosen;                                                                // week of the next-week choice
            public int SongsPlayed, CoupleDances, FiveStarDances;
            public readonly HashSet<string> ThreeStarSongs = new HashSet<string>();
            public readonly Dictionary<string, int> ReportedLevel = new Dictionary<string, int>();     // unlockType -> level last told by medal/add
            public readonly Dictionary<string, string> UnlockTime = new Dictionary<string, string>();
            public bool EverUnlocked;
        }

        public Routes(GameServer server, JsonObject seed)
        {
            this.server = server;
            this.seed = seed;

            // files the game fetches from its static host
            Add("config/netChannelHeader.json", r => Reply.Json(200, seed["netChannelHeader"].DeepClone()));
            Add("config/config.json", r => Reply.Json(200, seed["config"].DeepClone()));
            Add("serverBulletin/content.txt", r => Reply.Text((string)seed["bulletin"]["content"]));
            foreach (var notice in seed["notices"].AsObject())
            {
                string text = (string)notice.Value;
                Add("notice/" + notice.Key + ".txt", r => Reply.Text(text));
            }
            Add("common/baiduAKs.txt", r => Reply.Text("standin-ak-1,standin-ak-2"));
            Add("location/ip", Location);

            // login
            Add("oauth/wxMp/getMxQrImg", LoginQr);
            Add("oauth/wx/getTokenByLoginId", TokenByLoginId);
            Add("oauth/wx/refreshToken", RefreshToken);
            Add("oauth/member/giftMember", GiftMember);
            Add("imiuser/player/getPlayerInfo", PlayerInfo);
            Add("imiuser/player/getMember", Membership);
            Add("imiuser/player/setUniqueDevice", SetDevice);
            Add("imiuser/player/getUniqueDevice", r => Ok(State(r).Device));

            // pay
            Add("pay/product/allMemberProduct", Products);
            Add("pay/create_order", CreateOrder);
            Add("pay/coupon/userReceiveCoupon", ReceiveCoupon);
            Add("pay/thirdAuth/saveLianTongAuth", r => Ok(null));

            // calories
            Add("dance/calorie/info", CalorieInfo);
            Add("dance/calorie/challenge/plans", r => Ok(new JsonObject { ["data"] = seed["calorie"]["plans"].DeepClone() }));
            Add("dance/calorie/challenge/set", ChallengeSet);
            Add("dance/calorie/challenge/setType", SetChallengeType);
            Add("dance/calorie/task/list", TaskList);
            Add("dance/calorie/task/reward", TaskReward);
            Add("dance/calorie/week/list", WeekList);
            Add("dance/calorie/update", UpdateCalories);

            // medals
            Add("dance/medal/list", MedalList);
            Add("dance/medal/red", r => Ok(new JsonObject()));
            Add("dance/medal/add", MedalAdd);
            Add("dance/medal/update", r => MedalUpdate(r, false));
            Add("dance/medal/update/double", r => MedalUpdate(r, true));

            // dances
            Add("dance/global/stars", r => Ok(seed["globalConfig"].DeepClone()));
            Add("dance/global/configs", r => Ok(seed["globalConfig"].DeepClone()));
            Add("dance/type/list", r => Ok(seed[r.Field("mode") == "ar" ? "arTypes" : "danceTypes"].DeepClone()));
            Add("dance/tag/main/info", MainTags);
            Add("dance/tag/material/list", TagDances);
            Add("dance/classic/list", r => TypeDances(r, "classic"));
            Add("dance/children/list", r => TypeDances(r, "children"));
            Add("dance/userFav/list", FavouriteList);
            Add("dance/userFav/favOrUnfav", SetFavourite);
            Add("dance/material/detail", DanceDetail);
            Add("dance/material/byNo", DanceByNo);
            Add("dance/score/sort", Ranking);
            Add("dance/score/save", SaveScore);
            Add("dance/constant/selectUniqueItem", Constant);
            Add("dances", DanceFile);

            // rhythm (AR stage)
            Add("dance/ar/global/configs", r => Ok(seed["rhythmGlobalConfig"].DeepClone()));
            Add("dance/ar/list", RhythmList);
            Add("dance/ar/detail", RhythmDetail);

            // tracking: accepted and counted (GameServer.Hits); uploaded log files are kept (GameServer.Logs)
            Add("burying/dance/material/submit", r => Ok(null));
            Add("burying/dance/submits", r => Ok(null));
            Add("burying/dance/log/submit", r => { logs.Add(r.Field("logFiles")); return Ok(null); });
            Add("ar/burying/submit", r => Ok(null));

            // longest first, so "dance/medal/update/double" is tried before "dance/medal/update"
            table.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));
        }

        void Add(string path, Func<Request, Reply> handler) => table.Add(new KeyValuePair<string, Func<Request, Reply>>("/" + path, handler));

        public void SetMember(bool on) { lock (gate) member = on; }
        public string[] Logs() { lock (gate) return logs.ToArray(); }

        public Reply Answer(Request r)
        {
            lock (gate)
            {
                foreach (var route in table)
                {
                    if (route.Key == "/dances")
                    {
                        if (r.Path.StartsWith("/dances/", StringComparison.Ordinal)) return route.Value(r);
                        continue;
                    }
                    if (r.Path.EndsWith(route.Key, StringComparison.OrdinalIgnoreCase)) return route.Value(r);
                }
                if (r.Path.Contains("/AssetBundles/", StringComparison.OrdinalIgnoreCase)) return AssetBundle(r);
                if (r.Path.Contains("/ReleaseVersion_", StringComparison.Ordinal)) return ReleaseList();
                string lower = r.Path.ToLowerInvariant();
                if (lower.EndsWith(".apk"))
                    return Reply.Bytes(Encoding.UTF8.GetBytes("placeholder package " + r.Path), "application/vnd.android.package-archive");
                if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg"))
                    return Reply.Bytes(DanceFiles.Png(r.Path), "image/png");
                if (r.Path == "/" && r.Host != null && r.Host.Contains("icanhazip", StringComparison.OrdinalIgnoreCase))
                    return Reply.Text((string)seed["location"]["ip"] + "\n");
                if (r.Path == "/" && r.Host == null)
                    return Reply.Text("game server stand-in\n");
                return Reply.Json(404, new JsonObject { ["code"] = 404, ["msg"] = "unknown path " + r.Path, ["data"] = null });
            }
        }

        // ---- replies ----

        static Reply Ok(JsonNode data) => Reply.Json(200, new JsonObject { ["code"] = 0, ["msg"] = "success", ["data"] = data });

        /// <summary>A refusal the game reads as "no data": HTTP 200 (the request queue needs it), code not 0.</summary>
        static Reply Refuse(int code, string msg) => Reply.Json(200, new JsonObject { ["code"] = code, ["msg"] = msg, ["data"] = null });

        static JsonObject Page(IList<JsonNode> items, Request r)
        {
            var page = r.Json?["page"];
            int index = Math.Max(1, Int(page?["pageIndex"], 1));
            int size = Math.Max(1, Int(page?["pageSize"], 20));
            int pages = Math.Max(1, (items.Count + size - 1) / size);
            var list = new JsonArray();
            foreach (var item in items.Skip((index - 1) * size).Take(size)) list.Add(item);
            return new JsonObject
            {
                ["list"] = list,
                ["count"] = items.Count,
                ["pageSize"] = size,
                ["pageIndex"] = index,
                ["pages"] = pages,
                ["firstPage"] = index == 1,
                ["lastPage"] = index >= pages,
            };
        }

        static int Int(JsonNode node, int fallback)
        {
            if (node is JsonValue v)
            {
                if (v.TryGetValue(out int i)) return i;
                if (v.TryGetValue(out string s) && int.TryParse(s, out i)) return i;
            }
            return fallback;
        }

        static string Str(JsonNode node) => node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();

        static string Time(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        PlayerState State(Request r)
        {
            // requests without a player (the ones the game sends without tokens) are the seeded account's
            string id = r.Player ?? ((int)seed["player"]["id"]).ToString(CultureInfo.InvariantCulture);
            if (!players.TryGetValue(id, out var s))
            {
                s = new PlayerState { Coin = Int(seed["player"]["calorieCoin"], 0), Plan = (string)seed["calorie"]["planChoice"] };
                players[id] = s;
            }
            return s;
        }

        // ---- static host ----

        Reply Location(Request r) => Reply.Json(200, new JsonObject
        {
            ["status"] = 0,
            ["address"] = "CN|" + (string)seed["location"]["province"] + "|" + (string)seed["location"]["city"],
            ["content"] = new JsonObject
            {
                ["address"] = (string)seed["location"]["province"] + (string)seed["location"]["city"],
                ["address_detail"] = new JsonObject
                {
                    ["province"] = seed["location"]["province"].DeepClone(),
                    ["city"] = seed["location"]["city"].DeepClone(),
                },
            },
        });

        Reply AssetBundle(Request r)
        {
            string name = r.Path.Substring(r.Path.IndexOf("/AssetBundles/", StringComparison.OrdinalIgnoreCase) + 14);
            var bytes = AssetBytes(name);
            if (bytes == null) return Reply.Json(404, new JsonObject { ["code"] = 404, ["msg"] = "no asset bundle " + name, ["data"] = null });
            return Reply.Bytes(bytes, name.Contains("/baner/", StringComparison.OrdinalIgnoreCase) ? "image/png" : "application/octet-stream");
        }

        static byte[] AssetBytes(string name)
        {
            if (name.Contains("/baner/", StringComparison.OrdinalIgnoreCase)) return DanceFiles.Png(name);
            if (name.Contains("/motion/", StringComparison.OrdinalIgnoreCase))
                return Encoding.UTF8.GetBytes("motion pictures of " + name.Substring(name.LastIndexOf('/') + 1));
            return null;
        }

        /// <summary>The hot-update release list: "name|md5|size" for each dance's banners and motion file, as served above.</summary>
        Reply ReleaseList()
        {
            var text = new StringBuilder();
            foreach (var dance in Dances)
            {
                string info = ((string)dance["info"]).ToLowerInvariant();
                var names = new List<string> { "Android/motion/" + info };
                string banner = "Android/texture/baner/baner_" + info;
                if ((string)dance["playNumberPeople"] == "double_people") names.AddRange(new[] { banner + "_0", banner + "_1" });
                else names.Add(banner);
                foreach (var name in names)
                {
                    var bytes = AssetBytes(name);
                    string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(bytes)).ToLowerInvariant();
                    text.Append(name).Append('|').Append(md5).Append('|').Append(bytes.Length).Append('\n');
                }
            }
            return Reply.Text(text.ToString());
        }

        // ---- login ----

        Reply LoginQr(Request r)
        {
            string loginId = r.Field("loginId") ?? "login";
            return Ok(server.Url + "/oauth/wxMp/qr/" + Uri.EscapeDataString(loginId) + ".png");
        }

        /// <summary>Answers the tokens at once, as if the QR code had been scanned.</summary>
        Reply TokenByLoginId(Request r)
        {
            string loginId = r.Field("loginId");
            if (string.IsNullOrEmpty(loginId)) return Refuse(400, "loginId missing");
            var tokens = new JsonObject { ["code"] = 1, ["accessToken"] = "at-" + loginId, ["refreshToken"] = "rt-" + loginId };
            return Reply.Json(200, new JsonObject { ["code"] = 0, ["msg"] = "success", ["result"] = tokens, ["data"] = tokens.DeepClone() });
        }

        Reply RefreshToken(Request r)
        {
            string refresh = r.Field("refreshToken");
            if (string.IsNullOrEmpty(refresh)) return Refuse(401, "refresh token missing");
            string stamp = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            return Ok(new JsonObject { ["accessToken"] = "at-" + stamp, ["refreshToken"] = "rt-" + stamp });
        }

        Reply GiftMember(Request r) => Ok(new JsonObject { ["day"] = r.IntField("day") });   // recorded, never makes a member

        static string Token(Request r)
        {
            foreach (var key in new[] { "access-token", "accesstoken" })
                if (r.Headers.TryGetValue(key, out var v) && !string.IsNullOrEmpty(v)) return v;
            return null;
        }

        Reply PlayerInfo(Request r)
        {
            if (Token(r) == null) return Refuse(401, "not logged in");
            var user = seed["player"].DeepClone().AsObject();
            var s = State(r);
            user["vip"] = member ? 1 : 0;
            user["vipType"] = member ? 1 : 0;
            user["hadBeenVip"] = member;
            user["Vipstatus"] = member ? "1" : "0";
            user["Viplevel"] = member ? "1" : "0";
            user["VipendTime"] = member ? "2099-12-31" : "";
            user["VipleftDays"] = member ? 365 : 0;
            user["materialNum"] = Int(seed["materialNum"][member ? "member" : "nonMember"], 0);
            user["calorieCoin"] = s.Coin;
            user["todayCalorieTarget"] = PlanTarget(PlanChoice(s));
            return Ok(user);
        }

        Reply SetDevice(Request r)
        {
            string device = r.Field("deviceId");
            if (string.IsNullOrEmpty(device)) return Refuse(400, "deviceId missing");
            State(r).Device = device;
            return Ok(device);
        }

        Reply Membership(Request r) => Ok(new JsonObject
        {
            ["status"] = member ? "1" : "0",
            ["level"] = member ? "1" : "0",
            ["endTime"] = member ? "2099-12-31 23:59:59" : null,
            ["leftDays"] = member ? 365 : 0,
            ["materialNum"] = Int(seed["materialNum"][member ? "member" : "nonMember"], 0),
        });

        // ---- pay ----

        /// <summary>The products; one that takes a coupon (couponId) carries it once the player has received it.</summary>
        Reply Products(Request r)
        {
            var s = State(r);
            var list = new JsonArray();
            foreach (var p in seed["products"].AsArray())
            {
                var product = p.DeepClone().AsObject();
                product.Remove("couponId");
                var coupon = Held(s, Int(p["couponId"], 0));
                if (coupon != null) product["coupon"] = coupon;
                list.Add(product);
            }
            return Ok(new JsonObject { ["count"] = list.Count, ["list"] = list });
        }

        /// <summary>A coupon the player received, with the days it has left; null if not received.</summary>
        static JsonObject Held(PlayerState s, int couponId)
        {
            if (!s.Coupons.TryGetValue(couponId, out var received)) return null;
            var coupon = received.DeepClone().AsObject();
            var end = DateTime.Parse((string)coupon["endTime"], CultureInfo.InvariantCulture);
            coupon["leftDay"] = Math.Max(0, (end.Date - DateTime.Today).Days);
            return coupon;
        }

        /// <summary>An order the box can't pay here: a QR to scan, never "paid".</summary>
        Reply CreateOrder(Request r)
        {
            string productNo = r.Field("productNo");
            var product = seed["products"].AsArray().FirstOrDefault(p => (string)p["productNo"] == productNo);
            if (product == null) return Refuse(404, "no product " + productNo);
            decimal price = decimal.Parse((string)(product["promotion"]?["promotionPrice"] ?? product["productPrice"]), CultureInfo.InvariantCulture);
            int couponId = r.IntField("couponId");
            var coupon = Int(product["couponId"], 0) == couponId ? Held(State(r), couponId) : null;
            if (coupon != null)
                price = Math.Max(0, price - decimal.Parse((string)coupon["intensity"], CultureInfo.InvariantCulture));
            string no = "SO" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + (++orderNo).ToString("0000", CultureInfo.InvariantCulture);
            string qr = server.Url + "/pay/qr/" + no + ".png";
            return Ok(new JsonObject
            {
                ["orderNo"] = no,
                ["uuid"] = r.Field("uuid"),
                ["productNo"] = productNo,
                ["productName"] = product["productName"].DeepClone(),
                ["price"] = price.ToString("0.00", CultureInfo.InvariantCulture),
                ["channelId"] = r.Field("channelId"),
                ["qrCodeUrl"] = qr,
                ["payUrl"] = qr,
                ["codeUrl"] = qr,
                ["status"] = "NOTPAY",
                ["payStatus"] = 0,
                ["expireTime"] = Time(DateTime.Now.AddMinutes(30)),
            });
        }

        Reply ReceiveCoupon(Request r)
        {
            int couponId = r.IntField("couponId", -1);
            var coupon = seed["coupons"].AsArray().FirstOrDefault(c => Int(c["couponId"], 0) == couponId);
            if (coupon == null) return Refuse(404, "no coupon " + couponId);
            int leftDay = Int(coupon["leftDay"], 7);
            var data = coupon.DeepClone().AsObject();
            data["startTime"] = Time(DateTime.Now);
            data["endTime"] = Time(DateTime.Now.Date.AddDays(leftDay + 1).AddSeconds(-1));
            State(r).Coupons[couponId] = data;
            return Ok(data.DeepClone());
        }

        // ---- calories ----

        static DateTime WeekStart(DateTime day) => day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));

        // The plan chosen for next week is the plan once that week has come; next week is then open to a choice again.
        string PlanChoice(PlayerState s)
        {
            if (s.PlanNextWeek != "" && WeekStart(DateTime.Today) > s.PlanChosen) { s.Plan = s.PlanNextWeek; s.PlanNextWeek = ""; }
            return s.Plan;
        }

        int PlanTarget(string flag)
        {
            foreach (var p in seed["calorie"]["plans"].AsArray())
                if ((string)p["challengeFlag"] == flag) return Int(p["reachRequire"], 300);
            return Int(seed["calorie"]["todayCalorieTarget"], 300);
        }

        int Today(PlayerState s) => s.Calories.TryGetValue(DateTime.Today, out int c) ? c : 0;

        Reply CalorieInfo(Request r)
        {
            var s = State(r);
            string plan = PlanChoice(s);
            int target = PlanTarget(plan);
            int reachedDays = s.Calories.Count(d => d.Value >= target);
            int streak = 0;
            for (var day = DateTime.Today; s.Calories.TryGetValue(day, out int c) && c >= target; day = day.AddDays(-1)) streak++;
            return Ok(new JsonObject
            {
                ["calorieOfToday"] = Today(s),
                ["myCalorieCoin"] = s.Coin,
                ["calorieFree"] = Int(seed["calorie"]["calorieFree"], 0),
                ["todayCalorieTarget"] = target,
                ["dailyCalorieAcquireCount"] = target,
                ["calorieAcquireDays"] = reachedDays,
                ["nextChallengeCoin"] = Int(seed["calorie"]["plans"].AsArray().FirstOrDefault(p => (string)p["challengeFlag"] == plan)?["WeeklyCalorieCoin"], 0),
                ["continuousAcquireDays"] = streak,
            });
        }

        Reply ChallengeSet(Request r)
        {
            var s = State(r);
            return Ok(new JsonObject { ["caloriePlanChoice"] = PlanChoice(s), ["caloriePlanChoiceNextWeek"] = s.PlanNextWeek });
        }

        Reply SetChallengeType(Request r)
        {
            string next = r.Field("caloriePlanChoiceNextWeek");
            if (!seed["calorie"]["plans"].AsArray().Any(p => (string)p["challengeFlag"] == next)) return Refuse(400, "no plan " + next);
            var s = State(r);
            string plan = PlanChoice(s);
            s.PlanNextWeek = next;
            s.PlanChosen = WeekStart(DateTime.Today);
            return Ok(new JsonObject { ["caloriePlanChoice"] = plan, ["caloriePlanChoiceNextWeek"] = next });
        }

        IEnumerable<(JsonNode Task, string Period, int Progress, int Target)> Tasks(PlayerState s)
        {
            var today = DateTime.Today;
            var monday = WeekStart(today);
            foreach (var task in seed["calorie"]["tasks"].AsArray())
            {
                bool week = (string)task["periodType"] == "specified_week";
                string period = week
                    ? monday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "~" + monday.AddDays(6).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                int progress = week ? s.Calories.Where(d => d.Key >= monday && d.Key <= today).Sum(d => d.Value) : Today(s);
                yield return (task, period, progress, Math.Max(1, Int(task["target"], 1)));
            }
        }

        Reply TaskList(Request r)
        {
            var s = State(r);
            var list = new JsonArray();
            foreach (var (task, period, progress, target) in Tasks(s))
            {
                int id = Int(task["id"], 0);
                string status = s.Claimed.Contains(id + "|" + period) ? "2" : progress >= target ? "1" : "0";
                list.Add(new JsonObject
                {
                    ["id"] = id,
                    ["datePeriod"] = period,
                    ["periodType"] = task["periodType"].DeepClone(),
                    ["intro"] = task["intro"].DeepClone(),
                    ["taskPic"] = task["taskPic"].DeepClone(),
                    ["calorieCoin"] = Int(task["calorieCoin"], 0),
                    ["scoreMultiple"] = Int(task["scoreMultiple"], 0),
                    ["reachPercent"] = Math.Min(100, progress * 100 / target),
                    ["reachStatus"] = status,
                });
            }
            return Ok(new JsonObject { ["TaskList"] = list });
        }

        Reply TaskReward(Request r)
        {
            var s = State(r);
            int taskId = r.IntField("taskId");
            string period = r.Field("datePeriod");
            foreach (var (task, p, progress, target) in Tasks(s))
            {
                if (Int(task["id"], 0) != taskId || p != period) continue;
                if (progress < target) return Refuse(1, "task not reached");
                if (!s.Claimed.Add(taskId + "|" + period)) return Refuse(2, "reward already claimed");
                int coin = Int(task["calorieCoin"], 0);
                s.Coin += coin;
                return Ok(new JsonObject
                {
                    ["count"] = 1,
                    ["calorieCoin"] = s.Coin,
                    ["GetCalJLNode"] = new JsonArray { new JsonObject { ["rewardName"] = "卡路里币", ["rewardCount"] = coin } },
                });
            }
            return Refuse(404, "no task " + taskId + " in " + period);
        }

        Reply WeekList(Request r)
        {
            var s = State(r);
            var monday = WeekStart(DateTime.Today);
            var list = new JsonArray();
            for (int i = 0; i < 7; i++)
            {
                var day = monday.AddDays(i);
                list.Add(new JsonObject { ["calorie"] = s.Calories.TryGetValue(day, out int c) ? c : 0, ["isToday"] = day == DateTime.Today });
            }
            return Ok(new JsonObject { ["CalWeekNodeList"] = list });
        }

        Reply UpdateCalories(Request r)
        {
            var s = State(r);
            int add = Math.Max(0, r.IntField("calories"));
            s.Calories[DateTime.Today] = Today(s) + add;
            return Ok(new JsonObject { ["calorieOfToday"] = Today(s) });
        }

        // ---- medals ----

        int Progress(PlayerState s, string unlockType)
        {
            switch (unlockType)
            {
                case "any_dance_played": return s.SongsPlayed;
                case "specified_type_acquire_star3_songs": return s.ThreeStarSongs.Count;
                case "specified_dance_acquire_star": return s.FiveStarDances;
                case "total_couple_dance_count": return s.CoupleDances;
                case "calorie_challenge_continous_days":
                    int target = PlanTarget(PlanChoice(s)), streak = 0;
                    for (var day = DateTime.Today; s.Calories.TryGetValue(day, out int c) && c >= target; day = day.AddDays(-1)) streak++;
                    return streak;
            }
            return 0;
        }

        static readonly Dictionary<string, (string Data, string Done, string Need, string Gain)> MedalFields = new Dictionary<string, (string, string, string, string)>
        {
            ["any_dance_played"] = ("any_data", "unlockProcess_songs", "unlockRequire_songs", "ok_score_increment_percent"),
            ["calorie_challenge_continous_days"] = ("calorie_data", "unlockProcess_days", "unlockRequire_days", "good_score_increment_percent"),
            ["specified_type_acquire_star3_songs"] = ("songs_data", "unlockProcess_songs", "unlockRequire_songs", "great_score_increment_percent"),
            ["specified_dance_acquire_star"] = ("star_data", "unlockProcess_songs", "unlockRequire_songs", "perfect_score_increment_percent"),
            ["total_couple_dance_count"] = ("total_data", "unlockProcess_count", "unlockRequire_count", "couple_dance_total_score_addition"),
        };

        /// <summary>Level 1 at "require", one more level for each further "require", up to 5.</summary>
        static int Level(int progress, int require) => Math.Min(5, progress / Math.Max(1, require));

        Reply MedalList(Request r)
        {
            var s = State(r);
            var all = new List<JsonNode>();
            foreach (var medal in seed["medals"].AsArray())
            {
                string type = (string)medal["unlockType"];
                int require = Int(medal["require"], 1);
                int progress = Progress(s, type);
                int level = Level(progress, require);
                float upgrade = level >= 5 ? 1f : (progress - level * require) / (float)require;
                var f = MedalFields[type];
                all.Add(new JsonObject
                {
                    ["medalName"] = medal["medalName"].DeepClone(),
                    ["unlockType"] = type,
                    ["unlockRequireIntro"] = medal["unlockRequireIntro"].DeepClone(),
                    ["unlockStatus"] = level >= 1 ? 1 : 0,
                    ["createTime"] = level >= 1 && s.UnlockTime.TryGetValue(type, out var t) ? t : "",
                    ["UserLevel"] = level,
                    ["upgradePercent"] = Math.Round(upgrade, 3),
                    ["resourceName"] = medal["resourceName"].DeepClone(),
                    ["specialResource"] = medal["specialResource"].DeepClone(),
                    [f.Data] = new JsonObject
                    {
                        [f.Done] = Math.Min(progress, require),
                        [f.Need] = require,
                        [f.Gain] = Int(medal["percent"], 0) * Math.Max(1, level),
                        [f.Gain + "_des"] = (string)medal["des"],
                    },
                });
            }
            var page = Page(all, r);
            return Ok(new JsonObject { ["count"] = page["list"].AsArray().Count, ["MedalNodeDatas"] = page["list"].DeepClone() });
        }

        Reply MedalUpdate(Request r, bool couple)
        {
            var s = State(r);
            var body = r.Json as JsonObject;
            if (body == null) return Refuse(400, "body missing");
            string material = Str(body["materialId"]);
            int stars = 0;
            for (int n = 5; n >= 1 && stars == 0; n--) if (Int(body["star" + n + "Total"], 0) > 0) stars = n;
            s.SongsPlayed++;
            if (couple) s.CoupleDances++;
            if (stars >= 3 && material != null) s.ThreeStarSongs.Add(material);
            if (stars >= 5) s.FiveStarDances++;
            foreach (var medal in seed["medals"].AsArray())
            {
                string type = (string)medal["unlockType"];
                if (Level(Progress(s, type), Int(medal["require"], 1)) >= 1 && !s.UnlockTime.ContainsKey(type))
                    s.UnlockTime[type] = Time(DateTime.Now);
            }
            return Ok(new JsonObject());
        }

        /// <summary>The medals unlocked or raised since the last time this was asked.</summary>
        Reply MedalAdd(Request r)
        {
            var s = State(r);
            var list = new JsonArray();
            foreach (var medal in seed["medals"].AsArray())
            {
                string type = (string)medal["unlockType"];
                int level = Level(Progress(s, type), Int(medal["require"], 1));
                s.ReportedLevel.TryGetValue(type, out int told);
                if (level <= told) continue;
                s.ReportedLevel[type] = level;
                bool first = !s.EverUnlocked;
                s.EverUnlocked = true;
                list.Add(new JsonObject
                {
                    ["medalName"] = medal["medalName"].DeepClone(),
                    ["unlockRequireIntro"] = medal["unlockRequireIntro"].DeepClone(),
                    ["resourceName"] = medal["resourceName"].DeepClone(),
                    ["specialResource"] = medal["specialResource"].DeepClone(),
                    ["triggerWearingThis"] = first ? 1 : 0,
                });
            }
            return Ok(new JsonObject { ["count"] = list.Count, ["UpdateMedalNodes"] = list });
        }

        // ---- dances ----

        static readonly string[] ServerOnly = { "tags", "motionSeed", "motionSeconds", "beatSeconds", "partnerSeed" };

        IEnumerable<JsonObject> Dances => seed["dances"].AsArray().Select(d => d.AsObject());

        JsonObject DanceView(JsonObject dance, PlayerState s)
        {
            var view = seed["danceDefaults"].DeepClone().AsObject();
            foreach (var field in dance)
                if (!ServerOnly.Contains(field.Key)) view[field.Key] = field.Value?.DeepClone();
            string info = (string)dance["info"];
            string net = (string)dance["NetID"];
            int seconds = (int)Math.Round((double)dance["motionSeconds"]);
            view["mvPeriod"] = seconds.ToString(CultureInfo.InvariantCulture);
            view["mvPeriodFormatted"] = (seconds / 60).ToString("00", CultureInfo.InvariantCulture) + ":" + (seconds % 60).ToString("00", CultureInfo.InvariantCulture);
            const string mv = "http://static-files.example/keepdance/mv/";
            view["mvCommonUrl"] = mv + info + "_common.mp4";
            view["mv2kUrl"] = mv + info + "_2k.mp4";
            view["mv4kUrl"] = mv + info + "_4k.mp4";
            view["mv6kUrl"] = mv + info + "_6k.mp4";
            view["mv8kUrl"] = mv + info + "_8k.mp4";
            view["mvCoverUrl"] = mv + info + "_preview.mp4";
            view["IsFavorite"] = s.Favourites.ContainsKey(net);
            view["favTime"] = s.Favourites.TryGetValue(net, out var ft) ? ft : "";
            view["maxScore"] = s.Best.TryGetValue(net, out int best) ? best : 0;
            return view;
        }

        Reply MainTags(Request r)
        {
            string no = r.Field("mainTagNo") ?? "";
            var tags = seed["mainTags"][no];
            return Ok(tags == null ? new JsonArray() : tags.DeepClone());
        }

        Reply TagDances(Request r)
        {
            var s = State(r);
            string tag = r.Field("subTagId");
            var items = Dances.Where(d => d["tags"].AsArray().Any(t => (string)t == tag)).Select(d => (JsonNode)DanceView(d, s)).ToList();
            return Ok(Page(items, r));
        }

        Reply TypeDances(Request r, string playModel)
        {
            var s = State(r);
            string typeId = r.Field("typeId");
            var type = seed["danceTypes"].AsArray().FirstOrDefault(t => (string)t["typeId"] == typeId);
            if (type == null) return Refuse(404, "no dance type " + typeId);
            string key = (string)type["key"];
            var items = Dances
                .Where(d => (string)d["playModel"] == playModel && (playModel == "children" || d["DanceType"].AsArray().Any(k => (string)k == key)))
                .Select(d => (JsonNode)DanceView(d, s)).ToList();
            return Ok(Page(items, r));
        }

        Reply FavouriteList(Request r)
        {
            var s = State(r);
            string playModel = r.Field("playModel");
            var items = Dances
                .Where(d => s.Favourites.ContainsKey((string)d["NetID"]) && (playModel == null || (string)d["playModel"] == playModel))
                .OrderByDescending(d => s.Favourites[(string)d["NetID"]])
                .Select(d => (JsonNode)DanceView(d, s)).ToList();
            return Ok(Page(items, r));
        }

        Reply SetFavourite(Request r)
        {
            var s = State(r);
            string id = r.Field("materialId");
            if (!Dances.Any(d => (string)d["NetID"] == id)) return Refuse(404, "no dance " + id);
            bool on = r.Field("action") == "1";
            if (on) s.Favourites[id] = Time(DateTime.Now);
            else s.Favourites.Remove(id);
            return Ok(new JsonObject { ["materialId"] = id, ["isFavorite"] = on });
        }

        JsonObject FindDance(string key) =>
            Dances.FirstOrDefault(d => (string)d["NetID"] == key || (string)d["Id"] == key || (string)d["info"] == key);

        Reply DanceDetail(Request r)
        {
            var dance = FindDance(r.Field("materialId"));
            if (dance == null) return Refuse(404, "no dance " + r.Field("materialId"));
            var view = DanceView(dance, State(r));
            string info = (string)dance["info"];
            var bodies = new JsonArray();
            var events = new JsonArray();
            var urls = new JsonArray();
            var eventUrls = new JsonArray();
            for (int area = 0; area < 2; area++)
            {
                string part = area == 1 && dance["partnerSeed"] != null ? info + "_1" : info;
                string body = DanceFiles.Text(seed, part + ".body.txt");
                string events1 = DanceFiles.Text(seed, part + ".event.json");
                if (body == null || events1 == null) return Refuse(500, "no scoring data for " + info);
                bodies.Add(body);
                events.Add(events1);
                urls.Add(server.Url + "/dances/" + part + ".body.txt");
                eventUrls.Add(server.Url + "/dances/" + part + ".event.json");
            }
            view["bodyData"] = bodies;
            view["eventData"] = events;
            view["bodyDataUrls"] = urls;
            view["eventDataUrls"] = eventUrls;
            return Ok(view);
        }

        Reply DanceByNo(Request r)
        {
            var dance = FindDance(r.Field("materialNo"));
            return Ok(dance == null ? null : DanceView(dance, State(r)));
        }

        Reply DanceFile(Request r)
        {
            string name = r.Path.Substring("/dances/".Length);
            string text = name.Contains('/') ? null : DanceFiles.Text(seed, name);
            if (text == null) return Reply.Json(404, new JsonObject { ["code"] = 404, ["msg"] = "no dance file " + name, ["data"] = null });
            return new Reply { ContentType = name.EndsWith(".json") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }

        Reply SaveScore(Request r)
        {
            var s = State(r);
            string id = r.Field("materialId");
            int score = r.IntField("maxScore");
            if (id == null) return Refuse(400, "materialId missing");
            if (!s.Best.TryGetValue(id, out int best) || score > best) s.Best[id] = score;
            return Ok(new JsonObject { ["materialId"] = id, ["maxScore"] = s.Best[id] });
        }

        Reply Ranking(Request r)
        {
            var s = State(r);
            string id = r.Field("materialId") ?? "";
            var board = new List<(string Name, string Icon, int Score, bool Me)>();
            foreach (var p in seed["rankingPlayers"].AsArray())
            {
                var score = p["scores"][id];
                if (score != null) board.Add(((string)p["nickname"], (string)p["icon"], (int)score, false));
            }
            bool played = s.Best.TryGetValue(id, out int mine);
            if (played) board.Add(((string)seed["player"]["nickName"], (string)seed["player"]["icon"], mine, true));
            board = board.OrderByDescending(b => b.Score).ThenBy(b => b.Me ? 0 : 1).ToList();
            int rank = board.FindIndex(b => b.Me) + 1;
            var lead = new JsonArray();
            foreach (var b in board.Take(3))
                lead.Add(new JsonObject { ["nickname"] = b.Name, ["icon"] = b.Icon, ["maxScore"] = b.Score.ToString(CultureInfo.InvariantCulture) });
            int others = board.Count - (played ? 1 : 0);
            // A fraction (0.5 = half the others): the game multiplies it by 100 to show it and by the bar length to place it.
            float exceeded = played && others > 0 ? (float)board.Count(b => !b.Me && b.Score < mine) / others : 0f;
            return Ok(new JsonObject
            {
                ["materialId"] = id,
                ["rank"] = rank,
                ["score"] = played ? mine : 0,
                ["preScore"] = rank > 1 ? board[rank - 2].Score : 0,
                ["exceededPlayersPercent"] = Math.Round(exceeded, 2),
                ["totalPlayers"] = board.Count,
                ["leadList"] = lead,
            });
        }

        Reply Constant(Request r)
        {
            string dict = r.Field("dictType") ?? "";
            string label = r.Field("itemLabel") ?? "";
            string value = Str(seed["constants"][dict]?[label]);
            if (value == null && dict == "device_white_list") value = "{\"S_265\":\"1\",\"S_Speed\":\"1\"}";
            if (value == null) return Refuse(404, "no constant " + dict + "/" + label);
            return Ok(new JsonObject
            {
                ["id"] = ConstantId(dict, label),
                ["dictType"] = dict,
                ["isDefault"] = 1,
                ["priority"] = 0,
                ["itemType"] = 0,
                ["itemLabel"] = label,
                ["itemValue"] = value,
                ["createTime"] = "2024-01-01 00:00:00",
                ["updateTime"] = "2024-01-01 00:00:00",
                ["remark"] = "",
            });
        }

        /// <summary>A stable id per entry: its position in the seed's constant table (1-based), or 9000+ for made-up entries.</summary>
        int ConstantId(string dict, string label)
        {
            int n = 0;
            foreach (var group in seed["constants"].AsObject())
                foreach (var item in group.Value.AsObject())
                {
                    n++;
                    if (group.Key == dict && item.Key == label) return n;
                }
            return 9000 + n;
        }

        // ---- rhythm (AR stage) ----

        static readonly string[] RhythmServerOnly = { "typeIds", "chartSeconds", "chartSeed" };

        JsonObject RhythmView(JsonObject song)
        {
            var view = new JsonObject();
            foreach (var field in song)
                if (!RhythmServerOnly.Contains(field.Key)) view[field.Key] = field.Value?.DeepClone();
            string info = (string)song["info"];
            const string mv = "http://static-files.example/keepdance/ar/";
            view["fullMvClear"] = mv + info + "_clear.mp4";
            view["fullMvMiddle"] = mv + info + "_middle.mp4";
            view["fullMvSuper"] = mv + info + "_super.mp4";
            return view;
        }

        IEnumerable<JsonObject> Songs => seed["rhythmDances"].AsArray().Select(d => d.AsObject());

        Reply RhythmList(Request r)
        {
            string typeId = r.Field("typeId");
            var items = Songs.Where(d => d["typeIds"].AsArray().Any(t => (string)t == typeId)).Select(d => (JsonNode)RhythmView(d)).ToList();
            return Ok(Page(items, r));
        }

        Reply RhythmDetail(Request r)
        {
            string id = r.Field("materialId");
            var song = Songs.FirstOrDefault(d => (string)d["id"] == id || (string)d["materialNo"] == id);
            if (song == null) return Refuse(404, "no rhythm song " + id);
            var view = RhythmView(song);
            for (int diff = 1; diff <= 4; diff++)
                view["Diff" + diff] = RhythmChart(Int(song["chartSeed"], 1), (float)(double)song["chartSeconds"], diff);
            return Ok(view);
        }

        /// <summary>A RhythmLogicData chart: cues on the 4 birth points, denser and with more kinds as the difficulty rises.</summary>
        static string RhythmChart(int seedNo, float seconds, int diff)
        {
            var rnd = new Random(seedNo * 10 + diff);
            float gap = diff == 1 ? 2f : diff == 2 ? 1.5f : diff == 3 ? 1f : 0.75f;
            string[] kinds = diff == 1 ? new[] { "tap" } : diff == 2 ? new[] { "tap", "tap", "hold" } : diff == 3 ? new[] { "tap", "hold", "slide" } : new[] { "tap", "hold", "slide", "shift" };
            var list = new JsonArray();
            for (float t = 2f; t < seconds - 1.5f; t += gap)
            {
                string kind = kinds[rnd.Next(kinds.Length)];
                int born = rnd.Next(4);
                float hold = kind == "hold" ? 1f : 0f;
                list.Add(new JsonObject
                {
                    ["type"] = kind,
                    ["appearTime"] = t.ToString("0.##", CultureInfo.InvariantCulture),
                    ["bornPoint"] = born.ToString(CultureInfo.InvariantCulture),
                    ["targetPoint"] = (kind == "shift" ? (born + 1 + rnd.Next(3)) % 4 : -1).ToString(CultureInfo.InvariantCulture),
                    ["slideDir"] = (kind == "slide" ? rnd.Next(4) : 0).ToString(CultureInfo.InvariantCulture),
                    ["holdTime"] = hold.ToString("0.##", CultureInfo.InvariantCulture),
                    ["shiftTime"] = (kind == "shift" ? 1f : 0f).ToString("0.##", CultureInfo.InvariantCulture),
                });
                t += hold;
            }
            return new JsonObject { ["RhythmModeData"] = list }.ToJsonString();
        }
    }
}
