/*
 * Covers what players share through the server and the social network. The server does not start
 * with the test class; each test starts it, one of them with a 2 s day so a leaderboard period
 * ends during the test. One GameRun is relaunched under different device ids to act as several
 * players on one server. A temporary file stands as the social graph, found through an environment
 * variable that GameRun.Dispose clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// What players share through the server and the social network.
/// </summary>
public class OnlineTests : IDisposable
{
    /// <summary>
    /// false: no server yet, because each test starts it itself with its own day length.
    /// </summary>
    readonly GameRun game = new GameRun(false);
    /// <summary>
    /// Written by the social test and named through SLOTS_FB_GRAPH; it is deleted in Dispose.
    /// </summary>
    readonly string graph = Path.GetTempFileName();

    public void Dispose()
    {
        game.Dispose();
        File.Delete(graph);
    }

    /// <summary>
    /// Walks the leaderboard from the bar to the entry to the label; any missing child ends the
    /// test with an exception.
    /// </summary>
    static string Text(string bar, string entry, string label)
    {
        return GameObject.FindObjectOfType<LeaderboardViewHandler>().transform.FindChild(bar).FindChild(entry).FindChild(label).GetComponent<TextMesh>().text;
    }

    [Fact]
    public void PlayersOfOneTeamSeeEachOtherAndFightTheChosenGang()
    {
        game.StartServer();
        game.Launch("first", Flows.TutorialsDone);
        game.Click("FightOnline");
        game.Click("Register");
        Assert.Equal("1 PARTICIPANTS", game.Text("PvpParticipants"));
        game.NoExceptions();

        // Launch boots afresh with a new device id, so a second player registers on the same
        // server and sees the first as Gang 1.
        game.Launch("second", Flows.TutorialsDone);
        game.Click("FightOnline");
        Assert.Equal("Gang 2", game.Text("GangName"));
        game.Click("Register");
        Assert.Equal("2 PARTICIPANTS", game.Text("PvpParticipants"));
        game.Click("Fight Gang 1");
        game.RunUntil(() => Application.loadedLevelName == "SlotsGameplay");
        game.Run(0.5f);

        Assert.Equal(1, Constants.Opponent_Gang_ID);
        Assert.Equal("Gang 1", Constants.Opponent_Data.objGang.name);
        Assert.Equal("Character_01", GameRun.Find<SlotsGameplayScript>().opponenetSpinner.Character.CharacterId);
        Assert.Equal(12, GameRun.Find<SlotsGameplayScript>().opponenetSpinner.Character.ItemsList.Count);

        game.PlayToResult();
        // The server stops before Continue, so the menu's calls fail; the menu must still show and
        // must not stay behind the loading panel.
        game.StopServer();
        game.Click("Continue");
        game.RunUntil(() => Application.loadedLevelName == "MainMenu");
        game.Run(1f);
        Assert.NotNull(game.Text("LeaderboardParticipants"));
        Assert.False(game.IsVisible("LoadingPanel"));
        game.NoExceptions();
    }

    [Fact]
    public void SocialFriendsShowTheirGangsAndTheFriendsToInvite()
    {
        game.StartServer();
        // Set before Launch, so the game starts as that social user.
        Environment.SetEnvironmentVariable("SLOTS_FB_USER", "fb-friend");
        game.Launch("friend", Flows.TutorialsDone);
        game.Click("Invite");
        Assert.Contains("AppRequest(Let's Play GangsterSlots", game.Log);

        File.WriteAllText(graph, "{\"id\":\"fb-me\",\"first_name\":\"Ann\",\"friends\":{\"data\":[{\"id\":\"fb-friend\",\"first_name\":\"Bo\",\"installed\":true," +
            "\"picture\":{\"data\":{\"url\":\"bo.png\"}}}]},\"invitable_friends\":{\"data\":[{\"id\":\"token-cy\",\"first_name\":\"Cy\",\"picture\":{\"data\":{\"url\":\"cy.png\"}}}]}}");
        Environment.SetEnvironmentVariable("SLOTS_FB_USER", "fb-me");
        // The path does not exist, so loading friends fails and the error screen shows; retrying
        // after the real path is set must succeed.
        Environment.SetEnvironmentVariable("SLOTS_FB_GRAPH", graph + ".missing");
        game.Launch("me", Flows.TutorialsDone);
        game.Click("FBFriends");
        Assert.NotNull(game.Text("ErrorMessage"));
        Assert.False(game.IsVisible("LoadingPanel"));
        Environment.SetEnvironmentVariable("SLOTS_FB_GRAPH", graph);
        game.Click("ErrorRetry");
        Assert.NotNull(game.Text("GangName"));
        Assert.False(game.IsVisible("LoadingPanel"));
        game.Click("Register");

        Assert.Equal("Ann", Constants.FBusername);
        // The friend's gang must appear as exactly one fight entry.
        Assert.Single(EngineHost.Objects, o => o.name == "Fight Gang 1");
        Assert.True(game.IsVisible("Invite Cy"));
        Assert.Equal("cy.png", game.Object("Invite Cy").transform.FindChild("FighterCharacter").GetComponent<tk2dSprite>().CurrentSpriteName);
        game.NoExceptions();
    }

    [Fact]
    public void TheLeaderboardRanksTheTeamsCountsDownAndHandsOutRewards()
    {
        // A 2 s day lets the leaderboard period end during the test.
        game.StartServer(2);
        game.Ask("gwslot_login.aspx", new { imeiNumber = "leader" });
        // The gang is renamed, moved to country 5 and given a win before launch, so its bar shows
        // that country with 1 kill.
        game.Ask("gwslot_changeName.aspx", new { gangId = 1, name = "Tigers", countryid = 5, ISsetOnlycountry = 0 });
        game.Ask("gwslot_MissionCompleted.aspx", new { gangId = 1, gangfightResult = 1, opponentGangid = -1, CurrentHealth = 100, CurrentStamina = 100 });
        game.Launch("leader", Flows.TutorialsDone);
        game.Click("Leaderboard");

        Assert.Equal(new[] { "South Africa", "1" }, new[] { Text("Bar1", "Self", "Label2"), Text("Bar1", "Self", "KillVal") });
        Assert.Equal("India", Text("Bar2", "Other", "Label"));
        Assert.Equal("New Zealand", Text("Bar6", "Other", "Label"));
        Assert.Equal("1 PARTICIPANTS", game.Text("LeaderboardParticipants"));
        Assert.EndsWith("MINUTES REMAINING.", game.Text("LeaderboardTimer"));

        // Sleeps in real time past the 2 s day, then runs frames so the reward popup for the ended
        // period appears.
        Thread.Sleep(2100);
        game.Run(3f);
        Assert.Equal("+100", game.Text("RewardCoins"));
        game.Click("RewardClose");
        Assert.Contains("Sync: Success", game.Log);

        game.Click("WeeklyTab");
        Assert.NotNull(game.Text("WeeklyRewardsTitle"));
        Assert.Equal("1", Text("Bar1", "Self", "KillVal"));
        game.NoExceptions();
    }

    [Fact]
    public void NewsMergesTheServersWithTheSavedOnesAgesThemKeepsFiftyAndDeletesThemOnTheServer()
    {
        game.StartServer();
        game.Ask("gwslot_login.aspx", new { imeiNumber = "loser" });
        game.Ask("gwslot_login.aspx", new { imeiNumber = "winner" });
        // Gang 2 beats gang 1 on the server, which leaves a news item for the loser, gang 1.
        game.Ask("gwslot_MissionCompleted.aspx", new { gangId = 2, gangfightResult = 1, opponentGangid = 1, CurrentHealth = 100, CurrentStamina = 100 });

        // 61 saved items: one 27 h old and 60 that are 5 minutes old. With the server's item that
        // makes 62, and 50 are expected to be kept.
        List<NewsBO> saved = new List<NewsBO> { new NewsBO { NewsId = 99, NewsText = "Old news", EventDate = DateTime.Now.AddHours(-27) } };
        for (int i = 0; i < 60; i++)
        {
            saved.Add(new NewsBO { NewsId = 100 + i, NewsText = "Filler", EventDate = DateTime.Now.AddMinutes(-5) });
        }
        Dictionary<string, object> prefs = new Dictionary<string, object> { { "GameTutorialShown", 1 }, { "StoreTutorialShown", 1 }, { "NewsJSON", JsonConvert.SerializeObject(saved) } };
        game.Launch("loser", JsonConvert.SerializeObject(prefs));
        game.Click("News");

        // Newest first, with ages 0 → "just now", 27 h → "1D 3h", 5 min → "5m".
        Assert.Equal("Gang 2 defeated your gang  just now", game.Text("News1"));
        Assert.Equal("Old news  1D 3h ago", game.Text("News2"));
        Assert.Equal("Filler  5m ago", game.Text("News3"));
        Assert.Equal(50, ServerConstants.GetValueFromJSON<List<NewsBO>>(PreferenceManager.GetNewsJSON()).Count);
        // After being shown, the news is gone on the server for gang 1.
        Assert.Empty(game.Ask("gwslot_getNewsUpdates.aspx", new { gangId = 1, newsId = 0 })["news"]);
        game.NoExceptions();
    }

    [Fact]
    public void AWinIsSharedThroughTheSocialNetwork()
    {
        game.StartServer();
        game.Launch("sharer", Flows.TutorialsDone);
        game.StartMatch();
        game.PlayToResult();
        game.Click("Share");

        Assert.Contains("I just defeated Computer.", game.Log);
        Assert.Contains("Register Success", game.Log);
        // The feed must be posted once per share; the message names Computer as the defeated side.
        Assert.Equal(1, game.Log.Split("[FB] Feed(").Length - 1);
        game.NoExceptions();
    }

    [Fact]
    public void TheLeaderboardPlacesTheOwnTeamInItsRankOrInTheLastBar()
    {
        game.StartServer();
        game.Launch("bars", Flows.TutorialsDone);
        LeaderboardViewHandler view = GameRun.Find<LeaderboardViewHandler>();
        LeaderBoard board = new LeaderBoard();
        // Ids 14 down to 1 with 10 wins per id, so the list runs from 140 wins down to 10 in rank
        // order.
        for (int id = 14; id >= 1; id--)
        {
            board.listTopCountriesList.Add(new countriesBO { id = id, woncount = id * 10 });
        }

        // Country 12 is third, so it fills Bar3 as Self and Bar3's Other entry is hidden.
        Constants.CachedServerData_GangBO.CountryID = 12;
        view.SetupLeaderboard(board, 60, board.dilyRewardLeaderBoard, 1, new List<LeaderBoardNewsBo>());
        Assert.Equal("Ireland", Text("Bar3", "Self", "Label2"));
        Assert.False(view.transform.FindChild("Bar3").FindChild("Other").gameObject.activeSelf);
        Assert.Equal("Bangladesh", Text("Bar6", "Other", "Label"));

        // Country 2 ranks 13th, past the six bars, so it goes into the last bar with 2 × 10 = 20
        // wins, and Bar3 shows another team.
        Constants.CachedServerData_GangBO.CountryID = 2;
        view.SetupLeaderboard(board, 60, board.dilyRewardLeaderBoard, 1, new List<LeaderBoardNewsBo>());
        Assert.Equal(new[] { "Australia", "20" }, new[] { Text("Bar6", "Self", "Label2"), Text("Bar6", "Self", "KillVal") });
        Assert.Equal("Ireland", Text("Bar3", "Other", "Label"));
        // 60 gives "1 MINUTES", so the time argument is treated as seconds.
        Assert.Equal("1 MINUTES REMAINING.", view.transform.FindChild("LeaderboardTimer").GetComponent<TextMesh>().text);

        // Removing 11 from index 3 keeps ids 14, 13 and 12; country 13 ranks second, and board
        // type 2 shows the weekly rewards.
        board.listTopCountriesList.RemoveRange(3, 11);
        Constants.CachedServerData_GangBO.CountryID = 13;
        view.SetupLeaderboard(board, 60, board.WeeklyRewardLeaderBoard, 2, new List<LeaderBoardNewsBo>());
        Assert.Equal("Scotland", Text("Bar2", "Self", "Label2"));
        Assert.True(view.transform.FindChild("WeeklyRewards").gameObject.activeSelf);
        game.NoExceptions();
    }
}
