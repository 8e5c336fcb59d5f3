// Stand-in for the game's server: the catalog, the kept records and the data classes of its JSON replies.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
    // Reply classes: field names are the JSON names of the protocol.
    internal class gangBO
    {
        public int GangId; public string name; public int CountryID; public int Level; public int selectedchracterId;
        public int warwons; public int ispvpactive; public string pictureUrl; public string FBInviteToken; public int coins; public int xp;
    }
    internal class slotsBo { public int slot; public int itemId; public string Itemname; }
    internal class WeaponInfo
    {
        public long id; public string name; public double buyingAmount; public int count; public int discount; public double discountedbuyingAmount;
    }
    internal class fightersBo { public int GangId; public string name; public int Level; public int countryid; public int selectedchracterId; }
    internal class countriesBO { public int id; public string name; public long woncount; }
    internal class LeaderboarRewardBO { public int position; public int coins; }
    internal class LeaderBoardNewsBo { public string message; public int coins; }
    internal class NewsBO { public int NewsId; public double EventBeforeMinutes; public string EventBefore; public string NewsText; }
    internal class LeaderBoard
    {
        public List<countriesBO> listTopCountriesList; public double dailyRemainingSeconds; public double WeeklyRemainingSeconds;
        public long count; public int TotalUserCount;
        public List<LeaderboarRewardBO> dilyRewardLeaderBoard, WeeklyRewardLeaderBoard, MonthlyRewardLeaderBoard;
    }

    internal class CatalogItem { public int Id; public string Name; public int Price; public int Discount; }

    internal static class Catalog
    {
        public const int CountryCount = 14;
        public const int StartCoins = 300, StartCharacter = 31;
        public const double HealthMax = 100, StaminaMax = 100, HealthRefillSeconds = 60, StaminaRefillSeconds = 30;
        public static readonly int[] XpLevels = { 0, 2, 5, 9, 14, 20, 27, 35, 44, 54, 65, 77, 90, 104, 119, 135, 152, 170, 189, 209 };
        public static readonly int[] RewardCoins = { 100, 50, 25 };   // leaderboard positions 1..3

        public static readonly List<CatalogItem> Items = new List<CatalogItem>();
        // Equipped at start, slot 1..8 (GPC.DUMMY_LIST's items); all of them owned once.
        public static readonly string[] StartSlots = { "attack_1", "attack_2", "attack_3", "attack_4", "health_1", "health_2", "defense_1", "defense_2" };

        static Catalog()
        {
            int[] attack = { 100, 120, 140, 160, 200, 300, 250, 500 };
            for (int i = 0; i < attack.Length; i++) Add(1 + i, "attack_" + (i + 1), attack[i], i == 5 ? 40 : 0);
            int[] defense = { 100, 120, 150, 250 };
            for (int i = 0; i < defense.Length; i++) Add(11 + i, "defense_" + (i + 1), defense[i], 0);
            int[] health = { 100, 120, 150, 250 };
            for (int i = 0; i < health.Length; i++) Add(21 + i, "health_" + (i + 1), health[i], 0);
            int[] chars = { 0, 300, 450, 600, 800, 1000, 1200 };
            for (int i = 0; i < chars.Length; i++) Add(31 + i, "Character_0" + (i + 1), chars[i], 0);
        }

        static void Add(int id, string name, int price, int discount)
        {
            Items.Add(new CatalogItem { Id = id, Name = name, Price = price, Discount = discount });
        }

        public static CatalogItem ById(int id) { return Items.Find(i => i.Id == id); }
        public static CatalogItem ByName(string name) { return Items.Find(i => i.Name == name); }

        public static double DiscountedPrice(CatalogItem item) { return item.Price * (100 - item.Discount) / 100.0; }

        public static int LevelOf(int xp)
        {
            int level = 1;
            for (int n = 1; n <= XpLevels.Length; n++) if (xp >= XpLevels[n - 1]) level = n;
            return level;
        }
    }

    // A value that refills by one point every perPoint seconds of real time, up to max.
    internal class Meter
    {
        double value, max, perPoint; DateTime at;
        public Meter(double max, double perPoint, DateTime now) { this.max = max; this.perPoint = perPoint; value = max; at = now; }
        public double Current(DateTime now) { return Math.Min(max, value + Math.Max(0, (now - at).TotalSeconds) / perPoint); }
        public void Set(double v, DateTime now) { value = Math.Max(0, Math.Min(max, v)); at = now; }
    }

    internal class NewsItem { public int Id; public string Text; public DateTime At; }

    // One device's gang and everything the server keeps about it.
    internal class GangRecord
    {
        public string Device;
        public string FbId;
        public gangBO Gang;
        public Dictionary<int, int> Owned = new Dictionary<int, int>();
        public SortedDictionary<int, int> Slots = new SortedDictionary<int, int>();   // slot -> item id
        public Meter Health, Stamina;
        public List<NewsItem> News = new List<NewsItem>();
        public List<LeaderBoardNewsBo> PendingRewards = new List<LeaderBoardNewsBo>();
    }

    // Country wins within one leaderboard period kind (day, week or month), counted from server start.
    internal class Period
    {
        public string Label; public double Length; public long Index; public long[] Wins = new long[Catalog.CountryCount + 1];
        public Period(string label, double length) { Label = label; Length = length; }
        public double Remaining(double elapsed) { return (Index + 1) * Length - elapsed; }

        // Countries 1..14 by wins (most first), ties by id.
        public List<int> Ranking()
        {
            List<int> ids = new List<int>();
            for (int c = 1; c <= Catalog.CountryCount; c++) ids.Add(c);
            ids.Sort((a, b) => Wins[a] != Wins[b] ? Wins[b].CompareTo(Wins[a]) : a.CompareTo(b));
            return ids;
        }
    }
}
