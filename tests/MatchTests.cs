/*
 * Drives whole matches from the menu to their end. Each test launches a fresh game under its own
 * device id, usually with both tutorials marked done, and reaches gameplay through
 * Flows.StartMatch. It then plays, taps or calls gameplay objects directly and checks three
 * things: on-screen text, the game's static state, and what the server stored, read back with
 * GameRun.Ask under the same device id. Every test ends with NoExceptions, so an exception caught
 * by the frame loop fails it even when all other checks pass.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// From Play to the end of a match.
/// </summary>
public class MatchTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs per test: it redirects the console,
    /// takes a free loopback port and starts the server.
    /// </summary>
    readonly GameRun game = new GameRun();

    /// <summary>
    /// Runs after each test and stops that test's server, deletes its prefs file and restores
    /// Console.Out.
    /// </summary>
    public void Dispose()
    {
        game.Dispose();
    }

    /// <summary>
    /// Looked up on every access instead of cached, so it returns the gameplay object of whatever
    /// scene is loaded at that moment, or null outside gameplay.
    /// </summary>
    static SlotsGameplayScript Match
    {
        get { return GameRun.Find<SlotsGameplayScript>(); }
    }

    [Fact]
    public void PlaySavesTheSlotsTakesTheStaminaAndOpensTheMatch()
    {
        game.Launch("play", Flows.TutorialsDone);
        // Equipped after Launch but before StartMatch, so the check below shows that starting the
        // match stores the local slots on the server, which lists this item as the first slot.
        Constants.setIsItemEquipped("defense_2", 1);
        game.StartMatch();

        Assert.Equal("SlotsGameplay", Application.loadedLevelName);
        // Asking login with the same id as Launch ("play") returns this player's stored data.
        Assert.Equal("defense_2", game.Ask("gwslot_login.aspx", new { imeiNumber = "play" })["slots"][0]["Itemname"].ToString());
        Assert.Equal(90, (int)StaminaManager.StaminaValue);
        // A regular match starts with 18 balls; the scripted tutorial match below starts with 4.
        Assert.Equal("18", game.Text("BallsLeft"));
        game.NoExceptions();
    }

    [Fact]
    public void LowStaminaOrHealthStopsOrQuestionsThePlay()
    {
        game.Launch("checks", Flows.TutorialsDone);
        game.Run(2f);
        game.Click("Play");
        // Lowered after Play opened the store, so the check that runs at Fight sees 5. The
        // expected outcome is the refill message, with the scene still MainMenu.
        StaminaManager.SetStaminaValues(5);
        game.Click("Fight");
        Assert.NotNull(game.Text("EnergyRefillMessage"));
        Assert.Equal("MainMenu", Application.loadedLevelName);

        game.Click("TopBarBack");
        // Enough stamina with low health only asks: HealthContinue must still lead into the match,
        // which RunUntil asserts within 30 s.
        StaminaManager.SetStaminaValues(50);
        HealthManager.SetHealthValues(40);
        game.Click("Fight");
        Assert.NotNull(game.Text("HealthSuggestionMessage"));
        game.Click("HealthContinue");
        game.RunUntil(() => Application.loadedLevelName == "SlotsGameplay");
        game.NoExceptions();
    }

    [Fact]
    public void SpinsScoreChangeTheBallsAndSwitchTheOver()
    {
        game.Launch("spin", Flows.TutorialsDone);
        game.StartMatch();
        // PlayMatch keeps tapping Spin until the predicate holds: 18 − 11 = 7 balls are bowled.
        game.PlayMatch(() => game.Text("BallsLeft") == "11");

        SpinnerScript player = Match.playerSpinner;
        // Result is read as a 3 by 5 grid: i runs 0..14, i / 5 gives the row and i % 5 the column,
        // so i = 7 checks [1, 2]. Every cell must hold a reel item id.
        Assert.True(Enumerable.Range(0, 15).All(i => ItemCatalog.ReelItemIds.Contains(player.Result[i / 5, i % 5])));
        // The score is split over three digit texts; "000" pads it, so a score of 42 must show as
        // "0", "4", "2".
        Assert.Equal(player.TotalScore.ToString("000"), game.Text("PlayerScore100") + game.Text("PlayerScore10") + game.Text("PlayerScore1"));
        Assert.Equal(0, Match.opponenetSpinner.TotalScore);
        Assert.Contains("SWITCH", game.Log);
        // Unknown sound names must not throw; NoExceptions below catches anything the calls
        // record.
        SoundManager.Instance.playattackSound("NoSuchAttack", 0f);
        SoundManager.Instance.playNormalSound("nosuchsound");
        SoundManager.Instance.stopNormalSound("nosuchsound", 0f);
        game.NoExceptions();
    }

    [Fact]
    public void EnergyEnablesTheAttacksAndAnAttackTakesItAndLocksThem()
    {
        game.Launch("energy", Flows.TutorialsDone);
        game.StartMatch();
        // Program.Click returns false when no visible button takes the tap, so with an empty
        // energy bar Punch is not available yet.
        Assert.False(Program.Click("Punch"));

        EnergyBarHandler energy = Match.playerSpinner.energyBarHandler;
        energy.fillDebug();
        // The buttons are refreshed explicitly after the debug fill, before Punch is tapped.
        energy.setButtonsVisibility();
        // A short run, so the checks see the state right after the attack.
        game.Click("Punch", 0.1f);

        Assert.Equal("28/30", game.Text("PlayerEnergy"));
        // After one attack both attack buttons refuse taps.
        Assert.False(Program.Click("Kick"));
        Assert.False(Program.Click("Punch"));
        game.NoExceptions();
    }

    [Fact]
    public void AMatchEndsInTheResultWithTheServersValuesAndContinueGoesBackToTheMenu()
    {
        game.Launch("match", Flows.TutorialsDone);
        game.StartMatch();
        game.PlayToResult();

        // Uses >=, so a tie is treated as a win in the expectations below.
        bool won = Match.playerSpinner.TotalScore >= Match.opponenetSpinner.TotalScore;
        Assert.Equal("0", game.Text("BallsLeft"));
        Assert.NotNull(game.Text(won ? "WinDialogText" : "LoseDialogText"));
        Assert.Equal((won ? 1 : 0).ToString(), game.Text("ResultWins"));
        // The result screen and the server's war count must agree: 1 after a win, 0 after a loss,
        // since this is the device's first match.
        Assert.Equal(won ? 1 : 0, (int)game.Ask("gwslot_login.aspx", new { imeiNumber = "match" })["gang"]["warwons"]);
        Assert.Equal(1, GPC.PlayCount);

        game.Click("Continue");
        game.RunUntil(() => Application.loadedLevelName == "MainMenu");
        game.NoExceptions();
    }

    [Fact]
    public void AWinThatRaisesTheLevelShowsTheLevelUpScreen()
    {
        // Before launch, the player is created and given experience directly on the server (gangId
        // 1 is the gang this first login makes), so this match's win is expected to show level 2
        // on both the level-up screen and the top bar.
        game.Ask("gwslot_login.aspx", new { imeiNumber = "level" });
        game.Ask("gwslot_MissionCompleted.aspx", new { gangId = 1, ExperiencePointsGained = 1, CurrentHealth = 100, CurrentStamina = 100, gangfightResult = 0, opponentGangid = -1 });
        game.Launch("level", Flows.TutorialsDone);
        game.StartMatch();
        game.PlayToResult();

        Assert.NotNull(game.Text("WinDialogText"));
        Assert.Equal("LEVEL 2", game.Text("LevelUpText"));
        Assert.Equal("LEVEL 2", game.Text("Level"));
        game.NoExceptions();
    }

    [Fact]
    public void TheOneTimeOfferBuysTheDiscountedWeaponEquipsItAndGoesBackToTheMenu()
    {
        // The prefs start PlayCount at 2, and with this match that makes the one-time offer follow
        // the result.
        game.Launch("offer", "{\"GameTutorialShown\":1,\"StoreTutorialShown\":1,\"PlayCount\":2}");
        game.StartMatch();
        game.PlayToResult();

        Assert.Equal("Mace", game.Text("OfferItemName"));
        Assert.Equal("40%", game.Text("OfferDiscount"));
        Assert.Equal("180", game.Text("OfferPrice"));
        game.Click("OfferBuy");
        game.RunUntil(() => Application.loadedLevelName == "MainMenu");

        // A new player has 300 coins, so paying the offer price of 180 leaves 300 − 180 = 120.
        Assert.Equal("120", game.Text("Cash"));
        Assert.Equal("attack_6", game.Ask("gwslot_login.aspx", new { imeiNumber = "offer" })["slots"][0]["Itemname"].ToString());
        Assert.True(PreferenceManager.getIsPromoShown());
        game.NoExceptions();
    }

    [Fact]
    public void WithTooFewCoinsTheOfferAsksBillingWhichLeavesItUnpaidAndTheCoinPacksShow()
    {
        game.Ask("gwslot_login.aspx", new { imeiNumber = "poor" });
        // Coins are spent on the server before launch, so too few are left for the offer.
        game.Ask("gwslot_store.aspx", new { gangId = 1, ItemId = 5, IsDiscounted = 0 });
        game.Launch("poor", "{\"GameTutorialShown\":1,\"StoreTutorialShown\":1,\"PlayCount\":2}");
        game.StartMatch();
        game.PlayToResult();

        game.Click("OfferBuy");
        // Buying without enough coins goes to billing for coins_100, which is logged as not paid;
        // the coin packs then show and inAppShowing stays set.
        Assert.Contains("purchaseProduct(coins_100): not paid", game.Log);
        Assert.Equal("100 COINS", game.Text("PackCoins1"));
        Assert.True(GPC.inAppShowing);
        game.Click("OfferBuy");
        // Occurrences are counted as pieces minus one, e.g. "a:IAPStore:b:IAPStore" splits into 3
        // pieces → 2. Each of the two taps must log the store.
        Assert.Equal(2, GAEventLogger.OneTimeOfferFlow.Split("IAPStore").Length - 1);

        game.Click("OfferClose");
        Assert.NotNull(game.Text("OfferWarningText"));
        game.NoExceptions();
    }

    [Fact]
    public void TheFirstPlayIsTheScriptedTutorialMatchWhoseDialogsPauseTheGame()
    {
        // Without prefs no tutorial is marked shown, so Play leads straight into the scripted
        // tutorial match.
        game.Launch("tutorial");
        game.Click("Play");
        game.RunUntil(() => Application.loadedLevelName == "SlotsGameplay");
        game.Run(1f);
        Assert.Equal("4", game.Text("BallsLeft"));
        game.Click("IntroContinue");

        // Each spin opens a tutorial dialog that pauses the game with timeScale 0, and its
        // continue button sets it back to 1. The waits give the reels and the dialog time to
        // appear.
        foreach (string dialog in new[] { "RunContinue", "OutContinue", "BoosterContinue" })
        {
            game.Click("Spin", 4);
            Assert.Equal(0f, Time.timeScale);
            game.Click(dialog, 2.5f);
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal(1.8f, Match.playerSpinner.Character.Confidence);
        game.Click("Spin", 6);
        game.Click("TutorialCompleteContinue");
        game.RunUntil(() => game.IsVisible("Continue"));
        game.Run(1f);

        // The flow string is a colon-separated trail of steps, emptied by Boot's static reset, so
        // these entries come from this run only.
        Assert.Contains(":Spin4:", GAEventLogger.GameplayTutorialFlow);
        Assert.Contains(":EnemyAttack:", GAEventLogger.GameplayTutorialFlow);
        Assert.NotNull(game.Text("WinDialogText"));
        Assert.True(PreferenceManager.getGameTutorialShowin());
        game.NoExceptions();
    }

    [Fact]
    public void InDebugModeTheMatchEndsInTheDebugPanelWhosePlayAgainStartsAnother()
    {
        game.Launch("debug", Flows.TutorialsDone);
        // Set after Launch because Boot resets the statics and would clear it.
        GPC.isDebugMode = true;
        game.StartMatch();
        // In debug mode the match ends in a panel with PlayAgain instead of the Continue result
        // screen.
        game.PlayMatch(() => game.IsVisible("PlayAgain"));

        int player = Match.playerSpinner.TotalScore, opponent = Match.opponenetSpinner.TotalScore;
        // Unlike the win check above, the debug panel tells a draw apart.
        Assert.Equal(player > opponent ? "You Win" : player < opponent ? "You Lose" : "Draw", game.Text("DebugResult"));
        Assert.Equal(player.ToString(), game.Text("DebugYourScore"));
        game.Click("PlayAgain");
        Assert.Equal("18", game.Text("BallsLeft"));
        Assert.False(game.IsVisible("PlayAgain"));
        game.NoExceptions();
    }

    [Fact]
    public void TheInventoryCountsWonItemsByIdAndDropsTheButtonWithTheLast()
    {
        game.Launch("inventory", Flows.TutorialsDone);
        game.StartMatch();
        EnergyBarHandler handler = Match.playerSpinner.energyBarHandler;
        // A standalone inventory bound to the match's energy bar handler, so its counts appear in
        // the match's attack labels.
        AttackItemInventory inventory = new AttackItemInventory();
        SlotItemDO saw = new SlotItemDO { itemId = "attack_7", attackType = GPC.AttackItemType.Quantity, paylineQuantity = new[] { 1, 2, 3 }, usageValue = new[] { 4f, 5f, 6f } };
        SlotItemDO bat = new SlotItemDO { itemId = "attack_1", attackType = GPC.AttackItemType.AttackValue, paylineQuantity = new[] { 3, 3, 3 }, usageValue = new[] { 1f, 2f, 4f } };

        inventory.addItem(handler, saw, 4);
        inventory.addItem(handler, bat, 5);
        inventory.addItem(handler, saw, 3);
        // Items are grouped by itemId: both saw additions share Attack1 and the bat takes Attack2,
        // with expected counts 3 and 1.
        Assert.Equal(new[] { "3", "1" }, new[] { game.Text("Attack1Count"), game.Text("Attack2Count") });
        Assert.Equal(5f, inventory.useItem(handler, saw).Damage);
        Assert.Equal("2", game.Text("Attack1Count"));

        // The bat's single use returns damage 4 and removes its button; a further use returns
        // null.
        Assert.Equal(4f, inventory.useItem(handler, bat).Damage);
        Assert.False(game.IsVisible("Attack2"));
        Assert.Null(inventory.useItem(handler, bat));
        game.NoExceptions();
    }

    [Fact]
    public void TheShieldTakesHitsFirstAndAKillEndsTheMatch()
    {
        game.Launch("kill", Flows.TutorialsDone);
        game.StartMatch();
        ConfidenceBarScript bar = Match.opponenetSpinner.playerConfidenceBar;
        // The opponent starts at 10 of 10 with a shield of 5. A hit of 3 leaves +2 of shield,
        // which is read with Label because the text may be off screen.
        bar.setHpBar(10, 10);
        bar.addDefenseValue(5);
        Assert.True(game.IsVisible("OpponentShield"));
        bar.deductHp(3);
        Assert.Equal("+2", game.Label("OpponentDefense"));
        // The shield takes 2 of these 4 and the bar the other 2, which leaves 8/10 and no shield.
        bar.deductHp(4);
        Assert.Equal("8/10", game.Text("OpponentConfidence"));
        Assert.False(game.IsVisible("OpponentShield"));

        // 9 exceeds the remaining 8, so the game is over at once, while the result screen follows
        // over the next frames.
        bar.deductHp(9);
        Assert.True(GPC.isGameOver);
        game.RunUntil(() => game.IsVisible("Continue"));
        Assert.NotNull(game.Text("WinDialogText"));
        game.NoExceptions();
    }

    [Fact]
    public void AKillOnTheLastBallEndsTheMatchOnceWithTheKillsResult()
    {
        game.Launch("last-ball", Flows.TutorialsDone);
        game.StartMatch();
        game.PlayMatch(() => game.Text("BallsLeft") == "1");
        // Waits until the Spin collider is enabled, so the last tap lands.
        game.RunUntil(() => game.Object("Spin").GetComponent<Collider>().enabled);
        game.Click("Spin", 0.1f);
        // The player is killed while the last ball is in play, so both the kill and the ball's end
        // can finish the match.
        Match.playerSpinner.playerConfidenceBar.deductHp(1000);

        game.RunUntil(() => game.IsVisible("Continue"));
        // Extra time for a second ending to appear; PlayCount 1 and a lose dialog alone show that
        // the match ended once, on the kill's result.
        game.Run(5f);
        Assert.NotNull(game.Text("LoseDialogText"));
        Assert.Null(game.Text("WinDialogText"));
        Assert.Equal(1, GPC.PlayCount);
        game.NoExceptions();
    }
}
