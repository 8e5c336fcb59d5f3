// Stand-in for the game's server: answers each page of the protocol from the request's values and the kept state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    internal class Reply
    {
        public int status; public string message; public object data;
        public static Reply Ok(string message, object data) { return new Reply { status = 1, message = message, data = data }; }
        public static Reply Fail(int status, string message) { return new Reply { status = status, message = message, data = null }; }
    }

    internal class ServerState
    {
        readonly object gate = new object();
        readonly List<GangRecord> gangs = new List<GangRecord>();
        readonly DateTime started;
        readonly Period[] periods;   // daily, weekly, monthly
        int nextNewsId = 1;

        public ServerState(double daySeconds, DateTime now)
        {
            started = now;
            periods = new[] { new Period("daily", daySeconds), new Period("weekly", 7 * daySeconds), new Period("monthly", 30 * daySeconds) };
        }

        // ---- tolerant reading of call_params (numbers may arrive as JSON numbers or as text) ----
        static double Num(JObject p, string key, double def)
        {
            JToken t = p[key];
            if (t == null || t.Type == JTokenType.Null) return def;
            if (t.Type == JTokenType.Boolean) return (bool)t ? 1 : 0;
            if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) return Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
            double d;
            return double.TryParse(t.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : def;
        }
        static int Int(JObject p, string key, int def) { return (int)Num(p, key, def); }
        static string Str(JObject p, string key)
        {
            JToken t = p[key];
            if (t == null || t.Type == JTokenType.Null) return null;
            return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
        }

        public Reply Handle(string page, JObject p)
        {
            lock (gate)
            {
                DateTime now = DateTime.UtcNow;
                Roll(now);
                if (page == "gwslot_login.aspx") return Login(p, now);
                GangRecord g = Find(p);
                switch (page)
                {
                    case "gwslot_store.aspx": case "gwslot_equipedSlots.aspx": case "gwslot_changeName.aspx":
                    case "gwslot_updatefbId.aspx": case "gwslot_sync.aspx": case "gwslot_MissionCompleted.aspx":
                    case "gwslot_getFighterlist.aspx": case "gwslot_getUsersfbids.aspx": case "gwslot_LeadersBoard.aspx":
                    case "gwslot_getNewsUpdates.aspx": case "gwslot_deleteNewsUpdates.aspx":
                        if (g == null) return Reply.Fail(0, "Unknown gang " + (Str(p, "gangId") ?? "(none)") + " / device " + (Str(p, "imeiNumber") ?? "(none)"));
                        break;
                    default:
                        return Reply.Fail(0, "Unknown page '" + page + "'");
                }
                switch (page)
                {
                    case "gwslot_store.aspx": return Store(g, p);
                    case "gwslot_equipedSlots.aspx": return Equip(g, p);
                    case "gwslot_changeName.aspx": return ChangeName(g, p);
                    case "gwslot_updatefbId.aspx": return UpdateFb(g, p);
                    case "gwslot_sync.aspx": return Sync(g, p, now);
                    case "gwslot_MissionCompleted.aspx": return MissionCompleted(g, p, now);
                    case "gwslot_getFighterlist.aspx": return Fighters(g);
                    case "gwslot_getUsersfbids.aspx": return FbFighters(g, p);
                    case "gwslot_LeadersBoard.aspx": return Leaderboard(g, p, now);
                    case "gwslot_getNewsUpdates.aspx": return News(g, p, now);
                    default: return DeleteNews(g, p);
                }
            }
        }

        // The gang named by gangId, else by the device id.
        GangRecord Find(JObject p)
        {
            int id = Int(p, "gangId", 0);
            if (id > 0) return gangs.Find(r => r.Gang.GangId == id);
            string device = Str(p, "imeiNumber");
            return string.IsNullOrEmpty(device) ? null : gangs.Find(r => r.Device == device);
        }

        Dictionary<string, object> Data(params object[] pairs)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        List<slotsBo> SlotList(GangRecord g)
        {
            return g.Slots.Select(s => new slotsBo { slot = s.Key, itemId = s.Value, Itemname = Catalog.ById(s.Value).Name }).ToList();
        }

        WeaponInfo Weapon(GangRecord g, CatalogItem item)
        {
            int count;
            g.Owned.TryGetValue(item.Id, out count);
            return new WeaponInfo { id = item.Id, name = item.Name, buyingAmount = item.Price, count = count, discount = item.Discount, discountedbuyingAmount = Catalog.DiscountedPrice(item) };
        }

        // ---- pages ----
        Reply Login(JObject p, DateTime now)
        {
            string device = Str(p, "imeiNumber");
            if (string.IsNullOrEmpty(device)) return Reply.Fail(0, "Login needs imeiNumber");
            GangRecord g = gangs.Find(r => r.Device == device);
            bool created = g == null;
            if (created)
            {
                int id = gangs.Count + 1;
                g = new GangRecord
                {
                    Device = device,
                    Gang = new gangBO { GangId = id, name = "Gang " + id, CountryID = 0, Level = 1, selectedchracterId = Catalog.StartCharacter, coins = Catalog.StartCoins, pictureUrl = "", FBInviteToken = "" },
                    Health = new Meter(Catalog.HealthMax, Catalog.HealthRefillSeconds, now),
                    Stamina = new Meter(Catalog.StaminaMax, Catalog.StaminaRefillSeconds, now)
                };
                g.Owned[Catalog.StartCharacter] = 1;
                for (int s = 0; s < Catalog.StartSlots.Length; s++)
                {
                    int item = Catalog.ByName(Catalog.StartSlots[s]).Id;
                    g.Owned[item] = 1;
                    g.Slots[s + 1] = item;
                }
                gangs.Add(g);
            }
            double elapsed = (now - started).TotalSeconds;
            return Reply.Ok(created ? "New gang created" : "Welcome back", Data(
                "gang", g.Gang, "slots", SlotList(g), "weapons", Catalog.Items.Select(i => Weapon(g, i)).ToList(),
                "health", g.Health.Current(now), "healthMax", Catalog.HealthMax, "healthRefillSeconds", Catalog.HealthRefillSeconds,
                "stamina", g.Stamina.Current(now), "staminaMax", Catalog.StaminaMax, "staminaRefillSeconds", Catalog.StaminaRefillSeconds,
                "dailySeconds", periods[0].Remaining(elapsed), "weeklySeconds", periods[1].Remaining(elapsed), "monthlySeconds", periods[2].Remaining(elapsed)));
        }

        Reply Store(GangRecord g, JObject p)
        {
            CatalogItem item = Catalog.ById(Int(p, "ItemId", 0));
            if (item == null) return Reply.Fail(0, "Unknown item " + Str(p, "ItemId"));
            double price = Int(p, "IsDiscounted", 0) == 1 && item.Discount > 0 ? Catalog.DiscountedPrice(item) : item.Price;
            if (g.Gang.coins < price)
                return Reply.Fail(2, "Not enough gold: " + item.Name + " costs " + price + " coins, the gang has " + g.Gang.coins);
            g.Gang.coins -= (int)Math.Ceiling(price);
            int count;
            g.Owned.TryGetValue(item.Id, out count);
            g.Owned[item.Id] = count + 1;
            return Reply.Ok("Bought " + item.Name + " for " + price + " coins", Data("gang", g.Gang, "weapon", Weapon(g, item)));
        }

        Reply Equip(GangRecord g, JObject p)
        {
            int callType = Int(p, "calltype", 0);
            string all = Str(p, "AllSlots") ?? "";
            if (callType == 1)
            {
                int id;
                CatalogItem item = int.TryParse(all.Trim(), out id) ? Catalog.ById(id) : null;
                if (item == null || !item.Name.StartsWith("Character_")) return Reply.Fail(0, "Unknown character '" + all + "'");
                if (!g.Owned.ContainsKey(id)) return Reply.Fail(0, item.Name + " is not owned");
                g.Gang.selectedchracterId = id;
                return Reply.Ok(item.Name + " selected", Data("gang", g.Gang, "slots", SlotList(g)));
            }
            if (callType != 2) return Reply.Fail(0, "Unknown calltype " + callType);
            List<slotsBo> list;
            try { list = JsonConvert.DeserializeObject<List<slotsBo>>(all); }
            catch (JsonException e) { return Reply.Fail(0, "Unreadable AllSlots: " + e.Message); }
            SortedDictionary<int, int> slots = new SortedDictionary<int, int>();
            foreach (slotsBo s in list ?? new List<slotsBo>())
            {
                if (s == null || s.slot < 1 || s.slot > 8) continue;   // entries without a slot (e.g. -1) are not equipped
                CatalogItem item = Catalog.ById(s.itemId);
                if (item == null) return Reply.Fail(0, "Unknown item " + s.itemId + " in slot " + s.slot);
                if (!g.Owned.ContainsKey(item.Id)) return Reply.Fail(0, item.Name + " is not owned");
                slots[s.slot] = item.Id;
            }
            g.Slots = slots;
            return Reply.Ok("Slots saved", Data("gang", g.Gang, "slots", SlotList(g)));
        }

        Reply ChangeName(GangRecord g, JObject p)
        {
            int country = Int(p, "countryid", 0);
            if (country < 1 || country > Catalog.CountryCount) return Reply.Fail(0, "Unknown country " + Str(p, "countryid"));
            string name = Str(p, "name");
            if (Int(p, "ISsetOnlycountry", 0) != 1 && !string.IsNullOrWhiteSpace(name)) g.Gang.name = name.Trim();
            g.Gang.CountryID = country;
            g.Gang.ispvpactive = 1;
            return Reply.Ok("Gang registered", Data("gang", g.Gang));
        }

        Reply UpdateFb(GangRecord g, JObject p)
        {
            string fb = Str(p, "fbid");
            if (string.IsNullOrWhiteSpace(fb)) return Reply.Fail(0, "Missing fbid");
            g.FbId = fb.Trim();
            return Reply.Ok("FB id linked", Data("gang", g.Gang));
        }

        Reply Sync(GangRecord g, JObject p, DateTime now)
        {
            double health = Num(p, "CurrentHealth", g.Health.Current(now)), stamina = Num(p, "CurrentStamina", g.Stamina.Current(now));
            if (Int(p, "missionStart", 0) != 1)
            {
                g.Health.Set(health, now); g.Stamina.Set(stamina, now);
                return Reply.Ok("Synced", Data("health", g.Health.Current(now), "stamina", g.Stamina.Current(now)));
            }
            int opId = Int(p, "opponentGangid", -1);
            GangRecord op = opId > 0 ? gangs.Find(r => r.Gang.GangId == opId) : null;
            if (opId > 0 && op == null) return Reply.Fail(0, "Unknown opponent gang " + opId);
            g.Health.Set(health, now); g.Stamina.Set(stamina, now);
            if (g.Stamina.Current(now) < 10) return Reply.Fail(3, "Not enough stamina: " + Math.Floor(g.Stamina.Current(now)) + " of 10 needed");
            if (g.Health.Current(now) < 3) return Reply.Fail(4, "Not enough health: " + Math.Floor(g.Health.Current(now)) + " of 3 needed");
            g.Stamina.Set(g.Stamina.Current(now) - 10, now);
            return Reply.Ok("Mission started", Data("health", g.Health.Current(now), "stamina", g.Stamina.Current(now),
                "objGang", op == null ? null : op.Gang, "slotsList", op == null ? new List<slotsBo>() : SlotList(op)));
        }

        Reply MissionCompleted(GangRecord g, JObject p, DateTime now)
        {
            int opId = Int(p, "opponentGangid", -1);
            GangRecord op = opId > 0 ? gangs.Find(r => r.Gang.GangId == opId) : null;
            if (opId > 0 && op == null) return Reply.Fail(0, "Unknown opponent gang " + opId);
            bool won = Int(p, "gangfightResult", 0) == 1;
            g.Health.Set(Num(p, "CurrentHealth", g.Health.Current(now)), now);
            g.Stamina.Set(Num(p, "CurrentStamina", g.Stamina.Current(now)), now);
            g.Gang.xp += Math.Max(0, Int(p, "ExperiencePointsGained", 0));
            g.Gang.coins += Int(p, "GoldGained", 0);
            g.Gang.Level = Catalog.LevelOf(g.Gang.xp);
            if (won)
            {
                g.Gang.warwons++;
                CountWin(g.Gang.CountryID);
            }
            else if (op != null) CountWin(op.Gang.CountryID);
            if (op != null)
                op.News.Add(new NewsItem { Id = nextNewsId++, At = now, Text = won ? g.Gang.name + " defeated your gang" : "Your gang defeated " + g.Gang.name });
            return Reply.Ok(won ? "Mission won" : "Mission lost", Data("gang", g.Gang, "health", g.Health.Current(now), "stamina", g.Stamina.Current(now)));
        }

        void CountWin(int country)
        {
            if (country < 1 || country > Catalog.CountryCount) return;
            foreach (Period period in periods) period.Wins[country]++;
        }

        Reply Fighters(GangRecord g)
        {
            List<fightersBo> list = gangs.Where(r => r != g && r.Gang.ispvpactive == 1 && g.Gang.CountryID > 0 && r.Gang.CountryID == g.Gang.CountryID)
                .Select(r => new fightersBo { GangId = r.Gang.GangId, name = r.Gang.name, Level = r.Gang.Level, countryid = r.Gang.CountryID, selectedchracterId = r.Gang.selectedchracterId })
                .ToList();
            return Reply.Ok(list.Count + " fighters", Data("fighters", list, "totalUsers", gangs.Count));
        }

        Reply FbFighters(GangRecord g, JObject p)
        {
            HashSet<string> ids = new HashSet<string>((Str(p, "Allgangs") ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
            List<gangBO> list = gangs.Where(r => r != g && r.FbId != null && ids.Contains(r.FbId)).Select(r => r.Gang).ToList();
            return Reply.Ok(list.Count + " friends' gangs", Data("gangs", list, "totalUsers", gangs.Count));
        }

        static List<LeaderboarRewardBO> Rewards()
        {
            return Catalog.RewardCoins.Select((c, i) => new LeaderboarRewardBO { position = i + 1, coins = c }).ToList();
        }

        Reply Leaderboard(GangRecord g, JObject p, DateTime now)
        {
            int category = Int(p, "leaderBoardCategory", 1);
            if (category < 1 || category > 3) return Reply.Fail(0, "Unknown leaderBoardCategory " + category);
            Period period = periods[category - 1];
            double elapsed = (now - started).TotalSeconds;
            LeaderBoard board = new LeaderBoard
            {
                listTopCountriesList = period.Ranking().Select(c => new countriesBO { id = c, name = "Country " + c, woncount = period.Wins[c] }).ToList(),
                dailyRemainingSeconds = periods[0].Remaining(elapsed), WeeklyRemainingSeconds = periods[1].Remaining(elapsed),
                count = g.Gang.CountryID >= 1 && g.Gang.CountryID <= Catalog.CountryCount ? period.Wins[g.Gang.CountryID] : 0,
                TotalUserCount = gangs.Count,
                dilyRewardLeaderBoard = Rewards(), WeeklyRewardLeaderBoard = Rewards(), MonthlyRewardLeaderBoard = Rewards()
            };
            List<LeaderBoardNewsBo> news = g.PendingRewards;
            g.PendingRewards = new List<LeaderBoardNewsBo>();
            return Reply.Ok(period.Label + " leaderboard", Data("leaderboard", board, "news", news));
        }

        // Ends the periods that are over: the top 3 countries with wins reward every gang of theirs.
        void Roll(DateTime now)
        {
            double elapsed = (now - started).TotalSeconds;
            foreach (Period period in periods)
            {
                long index = (long)Math.Floor(elapsed / period.Length);
                if (index == period.Index) continue;
                List<int> ranking = period.Ranking();
                for (int pos = 0; pos < Catalog.RewardCoins.Length; pos++)
                {
                    int country = ranking[pos];
                    if (period.Wins[country] == 0) break;
                    int coins = Catalog.RewardCoins[pos];
                    foreach (GangRecord r in gangs.Where(r => r.Gang.CountryID == country))
                    {
                        r.Gang.coins += coins;
                        r.PendingRewards.Add(new LeaderBoardNewsBo { coins = coins, message = "Your country finished " + Ordinal(pos + 1) + " on the " + period.Label + " leaderboard with " + period.Wins[country] + (period.Wins[country] == 1 ? " win: " : " wins: ") + coins + " coins for your gang!" });
                    }
                }
                period.Index = index;
                period.Wins = new long[Catalog.CountryCount + 1];
            }
        }

        static string Ordinal(int n) { return n == 1 ? "1st" : n == 2 ? "2nd" : n == 3 ? "3rd" : n + "th"; }

        Reply News(GangRecord g, JObject p, DateTime now)
        {
            int after = Int(p, "newsId", 0);
            List<NewsBO> list = g.News.Where(n => n.Id > after).OrderByDescending(n => n.Id)
                .Select(n => new NewsBO { NewsId = n.Id, NewsText = n.Text, EventBeforeMinutes = (now - n.At).TotalMinutes, EventBefore = AgeLabel(now - n.At) }).ToList();
            return Reply.Ok(list.Count + " news", Data("news", list));
        }

        // The game's age label (GangWarSlotsUIRoot.LoadAndShowNewsList).
        static string AgeLabel(TimeSpan t)
        {
            if (t.Days > 0) return t.Days + "D" + (t.Hours > 0 ? " " + t.Hours + "h ago" : "");
            if (t.Hours > 0) return t.Hours + "h" + (t.Minutes > 0 ? " " + t.Minutes + "m ago" : "");
            if (t.Minutes > 0) return t.Minutes + "m ago";
            return "just now";
        }

        Reply DeleteNews(GangRecord g, JObject p)
        {
            int upTo = Int(p, "newsId", 0);
            int removed = g.News.RemoveAll(n => n.Id <= upTo);
            return Reply.Ok(removed + " news deleted", Data());
        }
    }
}
