/*
 * Exercises the game's static rule and builder code the way the game itself calls it. Covered
 * areas are slot-row matching over a 3×5 grid, batting-style scoring, confidence limits, funnel
 * logging, the level table, server request parameters, per-character constants, item lookup, the
 * tutorial tables, and JSON and XML parsing. Several tests write shared static state directly,
 * such as the cached gang, the selected country and the item manager singleton. They rely on
 * EngineHost.Reset running around every test so one test's values never reach another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and builders the jobs rest on, called as the game calls them.
/// </summary>
public class RulesTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this Reset runs before every test and the one
    /// in Dispose runs after it.
    /// </summary>
    public RulesTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// The result grid is [row, reel]; a tutorial table has one line a reel and one column a row.
    /// </summary>
    static string[,] Grid(string[,] table)
    {
        // Transposes the table: table[reel, row] lands at grid[row, reel], so table[2, 1] becomes
        // grid[1, 2]; the table must be at least 5 by 3.
        string[,] grid = new string[3, 5];
        for (int reel = 0; reel < 5; reel++)
        {
            for (int row = 0; row < 3; row++)
            {
                grid[row, reel] = table[reel, row];
            }
        }
        return grid;
    }

    static string[,] Row(params string[] middle)
    {
        // Only the middle row is under test: the top row holds attack_1 to attack_5 and the bottom
        // row holds ids made unique by their reel suffix, so neither can form a run; middle needs
        // at least five entries.
        string[,] grid = new string[3, 5];
        for (int reel = 0; reel < 5; reel++)
        {
            grid[0, reel] = "attack_" + (reel + 1);
            grid[1, reel] = middle[reel];
            // Reel 3 gives "defense_2x3", since 3 % 2 + 1 is 2.
            grid[2, reel] = "defense_" + (reel % 2 + 1) + "x" + reel;
        }
        return grid;
    }

    /// <summary>
    /// Each case is a tutorial table's field name, the rule (row 1 to 3) it should match or 0 for
    /// none, the matched item, and the first and last reel of the run.
    /// </summary>
    [Theory]
    [InlineData("SIMPLERUNS", 2, "attack_3", 0, 3)]
    [InlineData("OUT", 2, "surprise_out_1", 0, 3)]
    [InlineData("BOOSTER3", 1, "health_1", 1, 3)]
    [InlineData("SURPRISESIX", 2, "surprise_run_1", 0, 4)]
    [InlineData("NOTHING", 0, null, 0, 0)]
    public void EachTutorialTableHoldsExactlyItsScriptedRun(string table, int rule, string item, int firstReel, int lastReel)
    {
        // The table is read from a static field by its name, so GetValue takes null for the
        // instance.
        string[,] grid = Grid((string[,])typeof(TutorialConstant).GetField(table).GetValue(null));
        // Every rule other than the scripted one must find nothing, so each table holds exactly
        // one run; for NOTHING, rule 0 means all three must fail.
        for (int r = 1; r <= 3; r++)
        {
            MatchFoundDO found;
            int pattern = Patterns.checkRules(r, grid, out found);
            if (r != rule)
            {
                Assert.Equal(GPC.NO_PATTERN_FOUND, pattern);
                continue;
            }
            Assert.Equal(item, found.ItemId);
            Assert.Equal(lastReel - firstReel + 1, found.Count);
            // The returned pattern indexes Pat5, whose cells are [row, reel] pairs; for
            // SURPRISESIX the run spans row 1 from reel 0 to reel 4, giving a count of 5.
            int[][] cells = Patterns.Pat5[pattern];
            Assert.Equal(new[] { rule - 1, firstReel }, cells[0]);
            Assert.Equal(new[] { rule - 1, lastReel }, cells[cells.Length - 1]);
        }
    }

    [Fact]
    public void WildcardsJoinRunsButNeverMatchAlone()
    {
        MatchFoundDO found;
        // A wildcard between two health_2 symbols joins them into a run of 3 that takes the real
        // item's id.
        Assert.NotEqual(GPC.NO_PATTERN_FOUND, Patterns.checkRules(2, Row("health_2", "wildcard_1", "health_2", "attack_1", "defense_1"), out found));
        Assert.Equal("health_2", found.ItemId);
        Assert.Equal(3, found.Count);

        // Leading wildcards take the id of the first real symbol after them, so two wildcards plus
        // two attack_4 count as 4.
        Assert.NotEqual(GPC.NO_PATTERN_FOUND, Patterns.checkRules(2, Row("wildcard_2", "wildcard_1", "attack_4", "attack_4", "defense_1"), out found));
        Assert.Equal("attack_4", found.ItemId);
        Assert.Equal(4, found.Count);

        // A row of only wildcards has no item to match and finds nothing.
        Assert.Equal(GPC.NO_PATTERN_FOUND, Patterns.checkRules(2, Row("wildcard_1", "wildcard_2", "wildcard_3", "wildcard_1", "wildcard_2"), out found));
        // A wildcard can only extend its neighbours to runs of two here, which is below the length
        // a match needs.
        Assert.Equal(GPC.NO_PATTERN_FOUND, Patterns.checkRules(2, Row("attack_1", "wildcard_1", "defense_1", "attack_1", "health_1"), out found));
    }

    [Fact]
    public void TheLongestRunOfTheRowWins()
    {
        MatchFoundDO found;
        Patterns.checkRules(2, Row("attack_2", "attack_2", "attack_2", "attack_2", "attack_2"), out found);
        Assert.Equal(5, found.Count);
        // The run may start after reel 0; reels 1 to 4 give a count of 4.
        Patterns.checkRules(2, Row("defense_1", "attack_2", "attack_2", "attack_2", "attack_2"), out found);
        Assert.Equal(4, found.Count);
        Assert.Equal("attack_2", found.ItemId);
    }

    /// <summary>
    /// Builds the least object graph the scoring call needs: a confidence bar with its bar, sprite
    /// and text, attached to a spinner.
    /// </summary>
    static SpinnerScript SpinnerWithBar()
    {
        GameObject barObject = new GameObject("ConfidenceBar");
        ConfidenceBarScript bar = barObject.AddComponent<ConfidenceBarScript>();
        bar.hpBar = new GameObject("Bar");
        bar.barSprite = barObject.AddComponent<tk2dSprite>();
        bar.txtConfVal = new GameObject("Value").AddComponent<TextMesh>();
        GameObject spinnerObject = new GameObject("Spinner");
        // The spinner's object is made inactive before the component is added, so Unity does not
        // run its Awake or OnEnable.
        spinnerObject.SetActive(false);
        SpinnerScript spinner = spinnerObject.AddComponent<SpinnerScript>();
        spinner.playerConfidenceBar = bar;
        return spinner;
    }

    /// <summary>
    /// Each case is a style, a score, a damage value and the expected result; Average with score 1
    /// and damage 3 gives 0 rather than −2, so the result is clamped at zero.
    /// </summary>
    [Theory]
    [InlineData(CA.BattingStyle.Average, 4, 2, 2)]
    [InlineData(CA.BattingStyle.Heavy_Hitter, 4, 2, 3)]
    [InlineData(CA.BattingStyle.Aggressive, 4, 0, 6)]
    [InlineData(CA.BattingStyle.Defensive, 4, 0, 4)]
    [InlineData(CA.BattingStyle.Intelligent, 4, 2, 3)]
    [InlineData(CA.BattingStyle.Tactician, 1, 1, 2)]
    [InlineData(CA.BattingStyle.Resilient, 4, 2, 3)]
    [InlineData(CA.BattingStyle.Average, 1, 3, 0)]
    public void EachBattingStyleShapesTheTurnAndNothingGoesBelowZero(CA.BattingStyle style, int score, int damage, int expected)
    {
        CharacterBo character = new CharacterBo("Character_01", new List<string>(), 1f, 1f, style, 1f);
        Assert.Equal(expected, CA.applyPlayerAttributesOnScore(SpinnerWithBar(), character, score, damage));
    }

    [Fact]
    public void ConfidenceStaysWithinItsBounds()
    {
        // Precision 3 in the next Assert compares the float to three decimal places.
        CharacterBo character = new CharacterBo("Character_02", new List<string>(), 0.6f, 0.8f, CA.BattingStyle.Heavy_Hitter, 1f);
        character.processConfidence(5, true);
        Assert.Equal(1.05f, character.Confidence, 3);
        // A very large increase stops at MAX_CONFIDENCE.
        character.processConfidence(100, true);
        Assert.Equal(CA.MAX_CONFIDENCE, character.Confidence);
        // Thirty decrements are enough to drive confidence down to its floor, MIN_CONFIDENCE, and
        // no further.
        for (int i = 0; i < 30; i++)
        {
            character.processConfidence(CA.CONFIDENCE_DECREMENT_PERCENT, false);
        }
        Assert.Equal(CA.MIN_CONFIDENCE, character.Confidence);
        // At the floor, kick damage equals the character's base kick value from the constants.
        Assert.Equal(GPC.getKickValue("Character_02"), character.KickDamage);
    }

    [Fact]
    public void AFunnelOnlyGrowsForAPlayerWhoEnteredIt()
    {
        // The two-argument call adds the event only when the named predecessor is the flow's last
        // entry; an empty flow has none, so nothing is added.
        string flow = string.Empty;
        GAEventLogger.AppendAndLogEvent(ref flow, "Welcome", "SplashScreen");
        Assert.Equal(string.Empty, flow);

        // "SplashScreenOld" does not count as "SplashScreen", so the predecessor must match
        // exactly.
        flow = "SplashScreenOld";
        GAEventLogger.AppendAndLogEvent(ref flow, "Welcome", "SplashScreen");
        Assert.Equal("SplashScreenOld", flow);

        flow = string.Empty;
        GAEventLogger.AppendAndLogEvent(ref flow, "SplashScreen");
        GAEventLogger.AppendAndLogEvent(ref flow, "Welcome", "SplashScreen");
        GAEventLogger.AppendEvent(ref flow, "MainScreen");
        // Entries are joined with colons in the order they were appended.
        Assert.Equal("SplashScreen:Welcome:MainScreen", flow);
        GAEventLogger.ResetEventFlow(ref flow);
        Assert.Equal(string.Empty, flow);
    }

    /// <summary>
    /// Each case is an xp value, its level and the level's lower and upper xp bounds; 500 xp lies
    /// past the table and still gives level 20 with the bounds 209 to 230.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 0, 2)]
    [InlineData(4, 2, 2, 5)]
    [InlineData(5, 3, 5, 9)]
    [InlineData(209, 20, 209, 230)]
    [InlineData(500, 20, 209, 230)]
    public void TheLevelTableGivesTheLevelAndItsBounds(int xp, int level, int min, int max)
    {
        Constants.CachedServerData_GangBO = new gangBO { xp = xp };
        int current, upper, lower;
        Assert.Equal(level, PreferenceManager.getXP_LEVEL(out current, out upper, out lower));
        // The out values come back as current (the xp itself), upper and lower, in that order.
        Assert.Equal(new[] { xp, max, min }, new[] { current, upper, lower });
    }

    [Fact]
    public void RequestsCarryTheDeviceTheGangAndTheirValues()
    {
        // The device id is read from this environment variable into imeiNumber, and gangId and
        // countryid come from the statics set just below.
        Environment.SetEnvironmentVariable("SLOTS_DEVICE_ID", "rules-device");
        Constants.CachedServerData_GangBO = new gangBO { GangId = 7 };
        Constants.selected_country_id = 4;

        request won = RequestBuilder.GetMissionCompleteRequestObject(10, 90, 80, 0, 1, 5, 0, 3, true);
        Assert.Equal("gwslot_MissionCompleted.aspx", won.call_params["PageName"]);
        Assert.Equal("rules-device", won.call_params["imeiNumber"]);
        Assert.Equal(7, won.call_params["gangId"]);
        Assert.Equal(1, won.call_params["gangfightResult"]);
        Assert.Equal(3, won.call_params["opponentGangid"]);
        // The final flag becomes gangfightResult, 1 for a won fight and 0 for a lost one.
        Assert.Equal(0, RequestBuilder.GetMissionCompleteRequestObject(10, 90, 80, 0, 1, 5, 0, 3, false).call_params["gangfightResult"]);

        request rename = RequestBuilder.GetChangeNameRequestObject("Tigers", 0);
        Assert.Equal(4, rename.call_params["countryid"]);
        Assert.Equal("Tigers", rename.call_params["name"]);
        // A mission start request sets missionStart to 1, while a plain sync sets it to 0.
        Assert.Equal(1, RequestBuilder.GetMissionStartRequestObject(10, 90, 80, -1).call_params["missionStart"]);
        Assert.Equal(0, RequestBuilder.GetSyncRequestObject(10, 90, 80).call_params["missionStart"]);
    }

    [Fact]
    public void GameConstantsGiveEachCharactersValues()
    {
        Assert.Equal(new[] { 35f, 5f, 3f }, new[] { GPC.getCharacterHealth("Character_01"), GPC.getPunchValue("Character_01"), GPC.getKickValue("Character_01") });
        // An unknown character id gives zero health, punch and kick.
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { GPC.getCharacterHealth("Character_09"), GPC.getPunchValue("Character_09"), GPC.getKickValue("Character_09") });
        Assert.Equal(CA.BattingStyle.Resilient, CA.getBattingStyle("Character_07"));
        Assert.Equal(0.4f, CA.getFitnessValue("unknown"));
    }

    [Fact]
    public void ASlotItemPaysByItsMatchCount()
    {
        SlotItemDO item = new SlotItemDO { usageValue = new[] { 1f, 2f, 4f }, paylineQuantity = new[] { 1, 2, 3 } };
        // Match counts 3 and 5 give the first and last usage values; −1 gives the first value as
        // well.
        Assert.Equal(new[] { 1f, 1f, 4f }, new[] { item.getUsageValue(-1), item.getUsageValue(3), item.getUsageValue(5) });
        // A count of 4 gives the second payline quantity.
        Assert.Equal(2f, item.getItemQuantity(4));
        Assert.Throws<IndexOutOfRangeException>(() => item.getUsageValue(2));

        // The result keeps the item by reference, so changing its type afterwards changes what
        // typeForSort sees.
        ResultDO result = new ResultDO(item, 4);
        item.type = GPC.ItemType.health;
        Assert.Same(item, result.getItem());
        Assert.Equal(4, result.getPlayLine());
        Assert.Equal(13, result.typeForSort());
    }

    [Fact]
    public void TheItemManagerFindsItemsByTheTypeInTheirId()
    {
        // Adding the component registers it as ItemManager.Instance.
        ItemManager items = new GameObject("ItemManager").AddComponent<ItemManager>();
        items.attack = ItemCatalog.Attack;
        items.health = ItemCatalog.Health;
        items.surpriseDefense = ItemCatalog.SurpriseOut;
        Assert.Same(items, ItemManager.Instance);
        Assert.Equal("Chainsaw", items.getItem("attack_7").optionalName);
        Assert.Equal(GPC.ItemType.surprise_out, items.getItem("surprise_out_1").type);
        // Wildcard ids and ids missing from the catalog return null.
        Assert.Null(items.getItem("wildcard_1"));
        Assert.Null(items.getItem("attack_99"));
        Assert.Same(ItemCatalog.Health, items.getTypeList(GPC.ItemType.health));
    }

    [Fact]
    public void TheRandomFixedResultDrawsEachOfItsFourTables()
    {
        // A HashSet of arrays compares by reference, so it records which static table instances
        // came back; 200 draws give each table many chances to appear.
        HashSet<string[,]> drawn = new HashSet<string[,]>();
        for (int i = 0; i < 200; i++)
        {
            drawn.Add(TutorialConstant.getRandomFixedResult());
        }
        Assert.True(drawn.SetEquals(new[] { TutorialConstant.SURPRISESIX, TutorialConstant.SIMPLERUNS, TutorialConstant.CHAINSAWENERGY, TutorialConstant.OUT }));
    }

    [Fact]
    public void TheGraphParserReadsFriendsAndInvitableFriends()
    {
        // Nested objects follow the Graph API shape: data arrays, picture.data.url and the paging
        // cursor.
        FBRootObject root = ServerConstants.GetValueFromJSON<FBRootObject>(
            "{\"id\":\"1\",\"first_name\":\"Ann\",\"friends\":{\"data\":[{\"id\":\"2\",\"first_name\":\"Bo\",\"installed\":true," +
            "\"picture\":{\"data\":{\"url\":\"u2\"}}}]},\"invitable_friends\":{\"data\":[{\"id\":\"tok\",\"first_name\":\"Cy\"," +
            "\"picture\":{\"data\":{\"url\":\"u3\"}}}],\"paging\":{\"cursors\":{\"after\":\"a\"}}}}");
        Assert.Equal("Ann", root.first_name);
        Assert.True(root.friends.data[0].installed);
        Assert.Equal("u2", root.friends.data[0].picture.data.url);
        Assert.Equal("u3", root.invitable_friends.data[0].picture.data.url);
        Assert.Equal("a", root.invitable_friends.paging.cursors.after);
    }

    [Fact]
    public void ACountryRoundTripsThroughXml()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(countriesBO));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, new countriesBO { id = 5, name = "South Africa", woncount = 12 });
        Assert.Contains("<woncount>12</woncount>", writer.ToString());
        countriesBO back = (countriesBO)serializer.Deserialize(new StringReader(writer.ToString()));
        // woncount is compared with 12L, so it round-trips as a long.
        Assert.Equal(new object[] { 5, "South Africa", 12L }, new object[] { back.id, back.name, back.woncount });
    }

    [Fact]
    public void TheStoreCreatesEachValueOnce()
    {
        int created = 0;
        // The factory counts its calls, so the test can show that a value is created only on a
        // key's first Get.
        Newtonsoft.Json.Utilities.ThreadSafeStore<string, int> store = new Newtonsoft.Json.Utilities.ThreadSafeStore<string, int>(key =>
        {
            created++;
            return key.Length;
        });
        Assert.Equal(3, store.Get("abc"));
        Assert.Equal(3, store.Get("abc"));
        Assert.Equal(1, store.Get("x"));
        // "abc" is built once and then reused, and "x" is built once, which makes two creations.
        Assert.Equal(2, created);
        Assert.Throws<ArgumentNullException>(() => new Newtonsoft.Json.Utilities.ThreadSafeStore<string, int>(null));
    }
}
