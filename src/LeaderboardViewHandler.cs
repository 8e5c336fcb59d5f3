/*
 * Drives a leaderboard screen. The daily and weekly tab handlers request data from the server, and
 * on success SetupLeaderboard fills in the countdown clock, the participant count, the ranked
 * country bars and the matching reward panel, then shows any reward news popups one after another.
 * A loading screen is shown while a request runs and hidden in its callback. Update counts down
 * the remaining seconds every frame and fires timerEnded once when they reach zero, which reloads
 * whichever tab type was last set up. A coroutine redraws the clock text once a minute.
 */
using UnityEngine;
using GenericMenus;
using System.Collections;
using System.Collections.Generic;
using System;

public class LeaderboardViewHandler : GM_UIView {
	
	[SerializeField]
	private Transform[] positionBars;
	
	[SerializeField]
	private TextMesh timer;
	
	[SerializeField]
	private TextMesh participants;
	
	[SerializeField]
	private string defaultSprite;
	[SerializeField]
	private string selectedSprite;
	
	[SerializeField]
	private tk2dSprite[] buttons;
	
	private long[] killValues = new long[] {4000 ,3000, 2000, 1000, 0};
	
	[SerializeField]
	private GameObject[] rewardScreens;
	
	[SerializeField]
	private RewardPopupHandler rewardPopUp;
	
	
	private long userPoints = 9999;
	
	/// <summary>
	/// Seconds left in the shown period; 9999 until the first load sets the real value.
	/// </summary>
	private double remaningSecs = 9999;
	
	/// <summary>
	/// Starts as a no-op so that Update can call it safely before anything assigns a handler.
	/// </summary>
	private System.Action timerEnded = ()=>{};
	
	/// <summary>
	/// Makes timerEnded fire only once each time the countdown reaches zero.
	/// </summary>
	private bool waitingForTimerEnd = true;
	
	void Start()
	{
		StartCoroutine(timerUpdate());
		timerEnded = OnDailyPressed;
	}
	
	void Update()
	{
		remaningSecs -= Time.deltaTime;
		
		Constants.DailyTimer -= Time.deltaTime;
		Constants.WeeklyTimer -= Time.deltaTime;
		Constants.MonthlyTimer -= Time.deltaTime;
		
		if(remaningSecs <= 0)
		{
			remaningSecs = 0;
			if(waitingForTimerEnd)
			{
				waitingForTimerEnd = false;
				timerEnded();
			}
		}
		else
		{
			// Re-armed only while a positive count is held, for example after a reload sets new
			// seconds.
			waitingForTimerEnd = true;
		}
	}
	
	IEnumerator timerUpdate()
	{
		while(true)
		{
			SetupClock();
			// The clock text has only minute resolution, so a refresh every 60 s is enough;
			// SetupLeaderboard also redraws it at once.
			yield return new WaitForSeconds(60);
		}
	}
	
	private void SetupClock()
	{
		if(remaningSecs < 0){
			remaningSecs = 0;
		}
		// Example: 90061 s gives "1 DAYS, 1 HOURS, 1 MINUTES REMAINING."; seconds are dropped, and
		// zero days or hours are left out, so 30 s shows "0 MINUTES REMAINING.".
		TimeSpan ts = TimeSpan.FromSeconds(remaningSecs);
		string clockString = string.Empty;
		if(ts.Days > 0){
			clockString += ts.Days.ToString() + " DAYS, ";
		}
		if(ts.Hours > 0){
			clockString += ts.Hours.ToString() + " HOURS, ";
		}
		clockString += ts.Minutes.ToString() + " MINUTES";
		
		timer.text = clockString + " REMAINING.";
	}
	
	private void SetUpbars(LeaderBoard board)
	{
		// Hides both children of every bar from 1 to the last; the loop stops one short, and the
		// two lines after it handle the last bar.
		int index = 1;
		for(; index < positionBars.Length - 1;index++)
		{
			
			positionBars[index].FindChild("Self").gameObject.SetActive(false);
			positionBars[index].FindChild("Other").gameObject.SetActive(false);
		}
		positionBars[index].FindChild("Self").gameObject.SetActive(false);
		positionBars[index].FindChild("Other").gameObject.SetActive(false);
		
		bool foundSelfWon = false;
		index = 1;
		// Bar i shows list entry i-1 and stops at the second-to-last bar or at the end of the
		// list, e.g. 7 bars and 10 entries fill bars 1 to 5 with entries 0 to 4.
		for(; (index < positionBars.Length - 1) && (board.listTopCountriesList.Count > 0) && ((index - 1) < board.listTopCountriesList.Count) ; index ++)
		{
			
			// The own country uses the "Self" child with Label2; every other country uses "Other"
			// with Label.
			if(board.listTopCountriesList[index-1].id == Constants.CachedServerData_GangBO.CountryID) // if current component is self
			{
				foundSelfWon = true;
				Transform selfValue = positionBars[index].FindChild("Self");
				selfValue.gameObject.SetActive(true);
				selfValue.FindChild("KillVal").GetComponent<TextMesh>().text = board.listTopCountriesList[index-1].woncount.ToString("N0");
				selfValue.FindChild("IconChar").GetComponent<tk2dSprite>().SetSprite(board.listTopCountriesList[index-1].id.ToString());
				selfValue.FindChild("Label2").GetComponent<TextMesh>().text = Constants.TeamsList[board.listTopCountriesList[index-1].id];
			}
			else
			{
				Transform otherValue = positionBars[index].FindChild("Other");
				otherValue.gameObject.SetActive(true);
				otherValue.FindChild("KillVal").GetComponent<TextMesh>().text = board.listTopCountriesList[index-1].woncount.ToString("N0");
				otherValue.FindChild("IconChar").GetComponent<tk2dSprite>().SetSprite(board.listTopCountriesList[index-1].id.ToString());
				otherValue.FindChild("Label").GetComponent<TextMesh>().text = Constants.TeamsList[board.listTopCountriesList[index-1].id];
			}
		}
		
		// Own team not in a rank bar and CountryID not 0: search the whole list and show it in the
		// last bar, which stays hidden if not found. Otherwise the last bar shows list entry 5, if
		// the list has one.
		if(foundSelfWon == false && Constants.CachedServerData_GangBO.CountryID != 0)
		{
			//Done for not getting self stats from leaderboard
			
			foreach(countriesBO country in board.listTopCountriesList)
			{
				if(country.id == Constants.CachedServerData_GangBO.CountryID)
				{
					Transform selfValue = positionBars[positionBars.Length-1].FindChild("Self");
					selfValue.gameObject.SetActive(true);
					selfValue.FindChild("KillVal").GetComponent<TextMesh>().text = country.woncount.ToString("N0");
					selfValue.FindChild("IconChar").GetComponent<tk2dSprite>().SetSprite(country.id.ToString());
					selfValue.FindChild("Label2").GetComponent<TextMesh>().text = Constants.TeamsList[country.id];
					break;
				}
			}
		}
		else if(board.listTopCountriesList.Count > 5)
		{
			Transform otherValue = positionBars[positionBars.Length-1].FindChild("Other");
			otherValue.gameObject.SetActive(true);
			// With seven bars, entry 5 is the first entry that the rank bars did not show.
			otherValue.FindChild("KillVal").GetComponent<TextMesh>().text = board.listTopCountriesList[5].woncount.ToString("N0");
			otherValue.FindChild("IconChar").GetComponent<tk2dSprite>().SetSprite(board.listTopCountriesList[5].id.ToString());
			otherValue.FindChild("Label").GetComponent<TextMesh>().text = Constants.TeamsList[board.listTopCountriesList[5].id];
		}
		
		
	}
	
	public void SetupLeaderboard(LeaderBoard board, double secs, List<LeaderboarRewardBO> rewards, int type, List<LeaderBoardNewsBo> news)
	{
		// Any exception in setup is logged and swallowed, so steps after the failing one, such as
		// the timer handler or the news popups, are skipped.
		try
		{
			Constants.DailyTimer = (float)board.dailyRemainingSeconds;
			Constants.WeeklyTimer = (float)board.WeeklyRemainingSeconds;

			userPoints = board.count;
			
			remaningSecs = secs;
			SetupClock();

			participants.text = board.TotalUserCount.ToString("N0") + " PARTICIPANTS";
			
			SetUpbars(board);
			
			SetupRewards(rewards, type);
			
			// Type 2 makes the expiry reload the weekly board; any other type reloads the daily
			// one.
			if(type == 2)
				timerEnded = OnWeeklyPressed;
			else
				timerEnded = OnDailyPressed;
			
			if(news.Count > 0)
			{
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow,"Rewards");
				ShowRewardNews(news);
			}
			
		}
		catch(Exception e)
		{
			Debug.Log(e.ToString());
		}
	}
	
	
	/// <summary>
	/// Empties the caller's list as it goes. Each popup's close callback shows the next item, and
	/// after the last one energy, health and stamina are synced.
	/// </summary>
	private void ShowRewardNews(List<LeaderBoardNewsBo> news)
	{
		if(news.Count > 0)
		{
			LeaderBoardNewsBo item = news[0];
			news.RemoveAt(0);
			rewardPopUp.SetUp(item,()=>{
				ShowRewardNews(news);
			});
		}
		else
		{
			ServerCallHandler.SyncEnergyHealthStamina(this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue);
		}
	}
	
	private void SetupRewards(List<LeaderboarRewardBO> rewards, int type)
	{
		
		for(int i = 0 ; i < rewardScreens.Length; i++)
		{
			rewardScreens[i].SetActive(false);
		}
		
		// Type 1 selects screen 0 and type 2 selects screen 1, so type must lie between 1 and
		// rewardScreens.Length.
		rewardScreens[type-1].SetActive(true);
		
	}
	
	
	/// <summary>
	/// Re-enables every tab collider; the success handlers then disable the selected tab's collider
	/// so it can't be pressed again.
	/// </summary>
	private void ResetSprites()
	{
		
		for(int i = 0 ; i < buttons.Length; i++)
		{
			buttons[i].SetSprite(defaultSprite);
			buttons[i].collider.enabled = true;
		}
		
	}
	
	public void OnDailyPressed()
	{
		// The callback hides the loading screen on success and on failure. On failure, the error
		// screen's retry calls this method again, which starts a new request.
		ServerCallHandler.LoadLeaderboard(this, 1, (ServerConstants.ResponceStatusCodes code,string message, LeaderBoard leaderBoard, List<LeaderBoardNewsBo> news)=>{
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
				SetupLeaderboard(leaderBoard,leaderBoard.dailyRemainingSeconds,leaderBoard.dilyRewardLeaderBoard, 1, news);
				ResetSprites();
				buttons[0].collider.enabled = false;
				buttons[0].SetSprite(selectedSprite);
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				GM_UIErrorScreenController.ShowErrorScreen(message,()=>{
					OnDailyPressed();
				});
				break;
			}	
			GM_UILoadingScreenController.HideLoadingScreen();
		});
		GM_UILoadingScreenController.ShowLoadingScreen("Loading");
	}
	/// <summary>
	/// Same flow as OnDailyPressed, but for type 2, the weekly seconds and rewards, and buttons[1].
	/// </summary>
	public void OnWeeklyPressed()
	{
		ServerCallHandler.LoadLeaderboard(this, 2, (ServerConstants.ResponceStatusCodes code,string message, LeaderBoard leaderBoard, List<LeaderBoardNewsBo> news)=>{
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
				SetupLeaderboard(leaderBoard,leaderBoard.WeeklyRemainingSeconds,leaderBoard.WeeklyRewardLeaderBoard, 2, news);
				ResetSprites();
				buttons[1].collider.enabled = false;
				buttons[1].SetSprite(selectedSprite);
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				GM_UIErrorScreenController.ShowErrorScreen(message,()=>{
					OnWeeklyPressed();
				});
				break;
			}	
			GM_UILoadingScreenController.HideLoadingScreen();
		});
		GM_UILoadingScreenController.ShowLoadingScreen("Loading");
	}
	
	private void OnGWPlacementPressed()
	{
		AdManager.ShowPHContent("gangwars_promo");
	}
	
}
