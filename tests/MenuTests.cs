/*
 * Covers start-up, the main menu's screens, the back keys and the app's pause and resume. Tests
 * boot through GameRun, tap named buttons, read texts, and check the results against the server
 * with Ask or direct ServerCallHandler calls. Key presses and app lifecycle events go through
 * EngineHost. Some checks count lines in the captured console output to make sure an action
 * happened the expected number of times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The launch, the main menu and its screens, back keys and app events.
/// </summary>
public class MenuTests : IDisposable
{
    readonly GameRun game = new GameRun();

    public void Dispose()
    {
        game.Dispose();
    }

    [Fact]
    public void TheLaunchGoesThroughLoadingAndTheLoginToTheMainMenu()
    {
        // Boot runs no frame, so the predicate below sees every scene from Splash onward.
        game.Boot("launch", "");
        List<string> scenes = new List<string>();
        TextMesh loadingText = null;
        game.RunUntil(() =>
        {
            // A scene is recorded only when it differs from the last recorded one. Many frames in
            // one scene add one entry, but a second visit to LoadingScene adds another.
            if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName)
            {
                scenes.Add(Application.loadedLevelName);
            }
            if (Application.loadedLevelName == "LoadingScene")
            {
                // Keeps the loading text component so its text can be read after the scene has
                // changed.
                loadingText = game.Object("LoadingText").GetComponent<TextMesh>();
            }
            return Application.loadedLevelName == "MainMenu";
        });

        Assert.Equal(new[] { "Splash", "LoadingScene", "ServerLogin", "LoadingScene", "MainMenu" }, scenes);
        Assert.Equal("Loading.", loadingText.text);
        Assert.NotNull(GameRun.Find<GameState>());
        Assert.Equal("Character_01", Constants.SelectedCharacter);
        // The login's slots are cached in the statics that ResetStatics emptied.
        Assert.Equal(8, Constants.CachedServerData_Slots.Count);
        game.NoExceptions();
    }

    [Fact]
    public void TheMenuShowsTheTopBarAndLeaderboardAndGatesANewPlayer()
    {
        game.Launch("menu");
        // A new player: 300 coins, level 1, full health and stamina.
        Assert.Equal(new[] { "300", "LEVEL 1", "100%", "100%" }, new[] { game.Text("Cash"), game.Text("Level"), game.Text("Health"), game.Text("Stamina") });
        // Read with Label because the leaderboard is not on screen.
        Assert.Equal("1 PARTICIPANTS", game.Label("LeaderboardParticipants"));
        Assert.False(game.IsVisible("FightOnline"));
        Assert.False(game.IsVisible("CharName1"));

        // The character cards appear only after the menu has run for a while, which is why they
        // are hidden above.
        game.Run(2f);
        Assert.Equal("The Rookie", game.Text("CharName1"));
        Assert.Equal("Selected", game.Text("Price1"));
        Assert.NotEqual(Vector3.one, game.Object("0").transform.localScale);
        game.NoExceptions();
    }

    [Fact]
    public void TheStoreTutorialOpensTheStoreBuysAndEquipsItsItemThenEnds()
    {
        // Only the game tutorial is marked shown, so the store tutorial runs.
        game.Launch("store-tutorial", "{\"GameTutorialShown\":1}");
        Assert.Equal("Tap PLAY to upgrade your gang", game.Text("TutorialMessage"));
        game.Run(2f);
        game.Click("Play");
        Assert.Equal("Chainsaw", game.Text("ItemName1"));
        Assert.Equal("tab_attack_down", game.Object("AttackTab").GetComponent<tk2dSprite>().CurrentSpriteName);
        Assert.Equal("Choose an item to buy or equip", game.Text("TutorialMessage"));

        game.Click("StoreItem1");
        Assert.Equal("Select a slot to place the item", game.Text("TutorialMessage"));
        // Buying from 300 coins leaves 50.
        Assert.Equal("50", game.Text("Cash"));
        game.Click("2");

        Assert.False(game.IsVisible("TutorialMessage"));
        Assert.True(PreferenceManager.getStoreTutorialShown());
        Assert.Equal("attack_7", game.Object("SlotItem2").GetComponent<tk2dSprite>().CurrentSpriteName);
        // The tutorial trail must record opening, purchase and slot choice in this order.
        Assert.Contains("EquipWeaponsDialogue:PurchaseAttackItemChainSaw:SelectSlot", GAEventLogger.EquipWeaponTutorialFlow);
        game.NoExceptions();
    }

    [Fact]
    public void TheStoreBuysWhatTheCoinsCoverEquipsItByTypeAndOffersCoinsOtherwise()
    {
        game.Launch("store", Flows.TutorialsDone);
        game.Run(2f);
        game.Click("Play");
        Assert.Equal(new[] { "M4", "Grenade", "200" }, new[] { game.Text("ItemName1"), game.Text("ItemName2"), game.Text("ItemCost2") });

        game.Click("StoreItem2");
        // The Grenade's 200 are taken from 300, leaving 100.
        Assert.Equal("100", game.Text("Cash"));
        Assert.Equal("PURCHASED", game.Text("ItemCost2"));
        // The server's weapon entry at index 4 now counts one.
        Assert.Equal(1, (int)game.Ask("gwslot_login.aspx", new { imeiNumber = "store" })["weapons"][4]["count"]);
        // Slot 5 refuses this item, while slot 4 takes it.
        Assert.False(Program.Click("5"));
        game.Click("4");
        Assert.Equal("attack_5", Constants.CachedServerData_Slots.Find(s => s.slot == 4).Itemname);

        // With 100 coins left this item cannot be bought, so the coin packs open instead.
        game.Click("StoreItem5");
        Assert.Equal("100 COINS", game.Text("PackCoins1"));
        game.Click("TopBarBack");
        game.Click("HealthTab");
        // The second word of the payline text is checked.
        Assert.Equal(new[] { "Energy Drink", "Conf" }, new[] { game.Text("ItemName1"), game.Text("ItemPay3x1").Split(' ')[1] });
        game.Click("DefenceTab");
        Assert.Equal("Hockey", game.Text("ItemName1"));
        game.NoExceptions();
    }

    [Fact]
    public void CharacterCardsLockByLevelBuyAndSelectOnTheServer()
    {
        game.Launch("characters", Flows.TutorialsDone);
        game.Run(2f);
        Assert.Equal("Unlocks at Level 2", game.Text("LockText2"));
        Assert.Null(game.Text("LockText1"));

        game.Click("Buy2");
        // Buy2 spends all 300 coins, makes card 2 selected and turns card 1 into purchased; the
        // server stores the selection.
        Assert.Equal(new[] { "Purchased", "Selected", "0" }, new[] { game.Text("Price1"), game.Text("Price2"), game.Text("Cash") });
        Assert.Equal(32, (int)game.Ask("gwslot_login.aspx", new { imeiNumber = "characters" })["gang"]["selectedchracterId"]);

        game.Click("Select1");
        Assert.Equal("Character_01", Constants.SelectedCharacter);
        Assert.Equal("Selected", game.Text("Price1"));
        game.Click("CharRight");
        // CharRight pages the cards, so slot 1 now shows the next character and its price.
        Assert.Equal(new[] { "Professor", "800" }, new[] { game.Text("CharName1"), game.Text("Price1") });
        game.NoExceptions();
    }

    [Fact]
    public void TheTeamSelectorPagesAndTheShownTeamBecomesTheSelectedCountry()
    {
        game.Launch("teams", Flows.TutorialsDone);
        game.Click("FightOnline");
        Assert.Equal("India", game.Text("TeamName"));
        game.Click("TeamRight");
        game.Click("TeamRight");
        Assert.Equal("England", game.Text("TeamName"));
        // Each page step stores the shown team as the selected country at once: two steps right
        // give 3, one step back gives 2.
        Assert.Equal(3, Constants.selected_country_id);
        game.Click("TeamLeft");
        Assert.Equal(2, Constants.selected_country_id);
        game.NoExceptions();
    }

    [Fact]
    public void BackKeysCloseTheNewestScreenAndLeaveTheMatch()
    {
        game.Launch("back", Flows.TutorialsDone);
        game.Run(2f);
        game.Click("Play");
        game.Click("Leaderboard");
        // Escape closes only the newest screen, the leaderboard, and leaves the store under it
        // open.
        EngineHost.PressKey(KeyCode.Escape);
        game.Run(0.1f);
        Assert.False(game.IsVisible("LeaderboardTimer"));
        Assert.True(game.IsVisible("StoreMessage"));
        game.Click("TopBarBack");
        Assert.False(game.IsVisible("StoreMessage"));

        game.StartMatch();
        // Space leaves the match and returns to the menu.
        EngineHost.PressKey(KeyCode.Space);
        game.RunUntil(() => Application.loadedLevelName == "MainMenu");
        game.NoExceptions();
    }

    [Fact]
    public void PauseSchedulesRemindersResumeClearsThemSyncsAndShowsAnAdEverySecondTime()
    {
        game.Launch("pause", Flows.TutorialsDone);
        game.Run(25f);
        // Pausing logs appExit, and quitting later logs a second one.
        EngineHost.Pause();
        Assert.Contains("MainActivity.appExit(", game.Log);

        // Three resumes: each syncs, and the ad shows on the second only, so the expected counts
        // are 3 syncs and 1 ad.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Resume();
            game.Run(0.5f);
        }
        // Counts as pieces minus one: text with three matches splits into four pieces.
        Assert.Equal(3, game.Log.Split("Sync: Success").Length - 1);
        Assert.Equal(1, game.Log.Split("ShowPHContent(game_resume)").Length - 1);
        Assert.Equal(4, game.Log.Split("MainActivity.StopService()").Length - 1);
        EngineHost.Quit();
        Assert.Equal(2, game.Log.Split("MainActivity.appExit(").Length - 1);
        game.NoExceptions();
    }

    [Fact]
    public void AFailedCallShowsTheErrorScreenAndItsRetryCallsAgain()
    {
        // The server stops before Boot, so the login call fails and the error screen shows in
        // ServerLogin.
        game.StopServer();
        game.Boot("offline", "");
        game.RunUntil(() => game.IsVisible("ErrorRetry"));
        Assert.Equal("ServerLogin", Application.loadedLevelName);

        // StartServer uses the same Port, so the server URL set in the constructor still reaches
        // it.
        game.StartServer();
        game.Click("ErrorRetry");
        game.RunUntil(() => Application.loadedLevelName == "MainMenu");
        game.NoExceptions();
    }

    [Fact]
    public void TheServerRefusesPurchasesBeyondTheCoinsAndMissionsBeyondStaminaOrHealth()
    {
        game.Launch("refused", Flows.TutorialsDone);
        // Calls the server directly, with the menu as the MonoBehaviour, to test the server's own
        // refusals.
        MonoBehaviour menu = GameRun.Find<GangWarSlotsUIRoot>();
        System.Collections.Generic.List<ServerConstants.ResponceStatusCodes> codes = new System.Collections.Generic.List<ServerConstants.ResponceStatusCodes>();
        ServerCallHandler.BuyWeapon(menu, 8, (code, message, id) => codes.Add(code));
        ServerCallHandler.SyncMissionStart(menu, 10, 100, 5, -1, (code, message, opponent) => codes.Add(code));
        ServerCallHandler.SyncMissionStart(menu, 10, 2, 100, -1, (code, message, opponent) => codes.Add(code));
        // Frames run so the replies arrive; the codes are expected in the order of the three
        // calls.
        game.Run(0.2f);

        Assert.Equal(new[] { ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, ServerConstants.ResponceStatusCodes.NotEnoughStamina, ServerConstants.ResponceStatusCodes.NotEnoughHealth }, codes);
        Assert.Equal(300, Constants.getPlayerCoins());
        // Nothing was charged or added: coins stay 300 and the server's entry at index 7 counts 0.
        Assert.Equal(0, (int)game.Ask("gwslot_login.aspx", new { imeiNumber = "refused" })["weapons"][7]["count"]);
        game.NoExceptions();
    }
}
