/*
 * Drives the game's main menu on top of GM_UIRootController. Start points the generic menu's
 * health, stamina, cash and level queries at this game's managers, schedules the character screen,
 * starts the leaderboard request and sets up tutorial state from the cached win count. Store and
 * gameplay requests are routed through BringScreenInView. Gameplay first saves equipped slots on
 * the server, then checks local stamina and health, and then makes the mission-start call before
 * the base class switches screens. The PvP, Facebook-friends and news lists are cached behind
 * flags, and the two fighter-list flags are never both true after a successful load. Every opened
 * panel pushes a back handler that hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GenericMenus;
using UnityEngine;

public class GangWarSlotsUIRoot : GM_UIRootController
{
	/// <summary>
	/// Set the first time ShowCharacterScreen runs, so later calls, including the delayed one from
	/// Start, return without doing anything.
	/// </summary>
	bool hasShowCharacterScreen;

	// gameplay screens
	[SerializeField] AnimateTweenUsingPositionArray logo;
	[SerializeField] AnimateTweenUsingPositionArray characterScreen;
	[SerializeField] GangWarSlotsPVPScreen	pvpScreen;
	[SerializeField] GangWarSlotsPVPScreen	pvFBScreen;
	[SerializeField] GangWarSlots_RegisterScreenHandler 	registerScreen;
	[SerializeField] LeaderboardViewHandler		leaderboard;
	[SerializeField] NewsViewHandler			newsScreen;
	[SerializeField] GameObject		invisibleScreenBlocker;
	[SerializeField] LightAnimScript  topBarLights;
	[SerializeField] GameObject fightOnlineButton;
	[SerializeField] GangWarSlots_TutorialUI tutorialScreen;
	
	// screens
	// health
	[SerializeField] GM_UIHealthSuggestionScreenController healthRefillSuggestion;
	
	FBRootObject fbUser;
	bool fightersListLoaded;
	bool FBfightersListLoaded;
	/// <summary>
	/// 0 while the leaderboard request is pending, 1 after it succeeds, and -1 after it fails.
	/// </summary>
	int leaderboardStatus;
	/// <summary>
	/// True only while OnLeaderboardPressed is showing a loading screen and waiting for the
	/// leaderboard data.
	/// </summary>
	bool isShowingConnectingForLeaderboard;
	bool isNewsLoaded;
	
	/// <summary>
	/// Static, so it keeps its value when the scene reloads. It is true while a fighters list is in
	/// use, and the list's back handler clears it. Together with Constants.isComingFromGameplay, it
	/// makes LoadLeaderboard and OnLeaderboardPressed reopen the PvP flow.
	/// </summary>
	public static bool IsUsingFightersList = false;
	
	public bool HasShownCharacterScreen { get{ return hasShowCharacterScreen; } }

	public override void Start()
	{
		GPC.reset();
		// Shows the character screen after 2 seconds unless another path has already shown it.
		this.Invoke("ShowCharacterScreen",2);
		
		// set top bar lives values
		GM_UITopBarController.getHealthPercentage = () =>
		{
			return HealthManager.HealthPercentage;
		};
		GM_UITopBarController.getStaminaPercentage = ()=>
		{
			return StaminaManager.StaminaPercentage;
		};
		
		GM_UIConstants.setUserCash = (coins) => Constants.setPlayerCoins(coins);
		GM_UIConstants.getUserCash = ()=> Constants.getPlayerCoins();
		GM_UIConstants.getUserLevelInfo = ()=> 
		{
			GM_UIConstants.UserLevelInfo info = new GM_UIConstants.UserLevelInfo();
			// getXP_LEVEL returns the level and fills the current, maximum and minimum XP values
			// through out parameters.
			info.USER_LEVEL = PreferenceManager.getXP_LEVEL(out info.USER_LEVEL_CURRENT_XP,out info.USER_LEVEL_MAX_XP,out info.USER_LEVEL_MIN_XP);
			return info;
		};
		
		base.Start();
		LoadLeaderboard();
		
		Debug.Log("Player Wins : " + Constants.CachedServerData_GangBO.warwons);
		if (Constants.getPlayerXp() > 4)
			PreferenceManager.setIsPromoShown();
		
		// reset if already won
		if (!PreferenceManager.getGameTutorialShowin())
		{
			if (Constants.CachedServerData_GangBO.warwons < 1)
			{
				fightOnlineButton.SetActive(false);
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Welcome", "SplashScreen");
			}
			else
			{
				PreferenceManager.setStoreTutorialShown();
				PreferenceManager.setGameTutorialShown();
			}
			
			if (Constants.CachedServerData_GangBO.warwons >= 2)
			{
				PreferenceManager.is2ndWin = true;
			}
		}
		else if (!PreferenceManager.getStoreTutorialShown()) 
		{
			//This is for the tutorial
			tutorialScreen.gameObject.SetActive(true);
			tutorialScreen.Show(this);
			
			print ("Show store tutorial");
		}
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "MainScreen", "SplashScreen");
		
		GAEventLogger.AppendEvent(ref GAEventLogger.EquipCharacterFlow, "MainScreen");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "MainScreen");
	}
	
	public override void OnEnable()
	{
		// Subscribes to the static cash events; OnDisable removes both handlers, so a disabled
		// menu does not receive updates.
		ServerCallHandler.cashValuesChanged += UpdateCash;
		InAppHandler.CashPurchased += UpdateCashInapp;
		base.OnEnable();
	}
	
	public override void OnDisable()
	{
		ServerCallHandler.cashValuesChanged -= UpdateCash;
		InAppHandler.CashPurchased -= UpdateCashInapp;
		base.OnDisable();
	}
	
	/// <summary>
	/// Adapts the in-app purchase event, which passes an int, to UpdateCash; the amount is not
	/// used.
	/// </summary>
	void UpdateCashInapp(int val)
	{
		UpdateCash();
	}
	
	public void ShowCharacterScreen()
	{
		if (hasShowCharacterScreen)
			return;
			
		hasShowCharacterScreen = true;
		const int fromIndex = 0;
		characterScreen.gameObject.SetActive(true);
		// Slides the character screen in from position 0 and moves the logo to its position 0.
		characterScreen.MoveToPostion(fromIndex);
		logo.MoveToPostion(0, true);
	}
	
	public override void BringScreenInView (GM_UIConstants.UI_Screens screen)
	{
		// through BringScreenInView can be called from several places, some of the checks seem to be redundant, but are needed
		if (screen == GM_UIConstants.UI_Screens.STORE)
		{
			GangWarSlots_TutorialUI.ActionPerformed();

			// A new player with no wins and the game tutorial pending skips the store and goes
			// directly to the gameplay checks. Otherwise the store opens only after the character
			// screen has been shown; the first request just shows the character screen.
			if ((Constants.CachedServerData_GangBO.warwons < 1) && !PreferenceManager.getGameTutorialShowin())
			{
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "PlayButton", "SplashScreen");
				CheckAndLoadGameplay();
			}
			else if (hasShowCharacterScreen)
			{
				AdManager.ShowPHContent("store_open");
				
				base.BringScreenInView(screen);
			}
			else
				ShowCharacterScreen();
		}
		else if (screen == GM_UIConstants.UI_Screens.GAMEPLAY)
		{
			GM_UILoadingScreenController.ShowLoadingScreen();
			// Need to equip the slot before starting the game
			ServerCallHandler.UpdateEquippedSlots(this,Constants.CachedServerData_Slots, (code, message)=>
			{
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Equip Success: " + message);
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SaveSlotDone");
					
					CheckAndLoadGameplay();
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Fail");
					GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
					{
						BringScreenInView(screen); // retry
					});
					break;
				}
			});
		}
		else
			base.BringScreenInView(screen);
	}
	
	void CheckAndLoadGameplay()
	{
		// Stamina must be at least 0.1. If health is above 0.5 or equal to it, the game starts
		// directly. For example, health 0.3 shows the refill suggestion, and health 0.02 shows the
		// health refill screen. Every branch that does not start the game hides the loading
		// screen.
		if (StaminaManager.StaminaPercentage >= 0.1f)
		{
			if (HealthManager.HealthPercentage > 0.03f)
			{
				if (HealthManager.HealthPercentage >= 0.5f)
					GameStartServerCall();
				else
				{
					// The continue action first goes back and then starts the game; the back
					// handler pushed below hides the suggestion.
					healthRefillSuggestion.Show(()=>
					                            {
						OnBackPressed();
						GameStartServerCall();
					});
					PushBackButtonEventForScreen(()=>{ healthRefillSuggestion.Hide();});
					GM_UILoadingScreenController.HideLoadingScreen();
				}
			}
			else
			{
				ShowHealthRefillScreen();
				GM_UILoadingScreenController.HideLoadingScreen();
			}
		}
		else
		{
			ShowEnergyRefillScreen();
			GM_UILoadingScreenController.HideLoadingScreen();
		}
	}
	
	void GameStartServerCall()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "LoadingStart", "SplashScreen");
		// The equip-weapon tutorial events are logged only if that flow already recorded its
		// SelectSlot step.
		if (GAEventLogger.EquipWeaponTutorialFlow.Contains("SelectSlot"))
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SaveSlotDone");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "Callsent");
		}

		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "CallSent", "SplashScreen");

		GM_UILoadingScreenController.ShowLoadingScreen();
		ServerCallHandler.SyncMissionStart(this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue, Constants.Opponent_Gang_ID, (code, message, opData)=>
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "CallReceive", "SplashScreen");
			
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Start Success: " + message);
				
				// switching to game play screen
				Constants.Opponent_Data = opData;
				// The invisible blocker stops input while the lights blink and the stamina
				// animation plays.
				invisibleScreenBlocker.SetActive(true);
				StartCoroutine(lightsBlink());
				topBar.AnimateStamina(()=>
				{
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "LoadingEnd", "SplashScreen");
					// Calls the base implementation, because this class's GAMEPLAY branch would
					// save the slots and start the mission again.
					base.BringScreenInView(GM_UIConstants.UI_Screens.GAMEPLAY);
				});
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Success", "SplashScreen");

				if (GAEventLogger.EquipWeaponTutorialFlow.Contains("Callsent"))
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "CallReceiveSuccess");
			break;
			case ServerConstants.ResponceStatusCodes.NotEnoughStamina:
				ShowEnergyRefillScreen();
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "NotEnoughStamina", "SplashScreen");
				break;
			case ServerConstants.ResponceStatusCodes.NotEnoughHealth:
				ShowHealthRefillScreen();
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "NotEnoughHealth", "SplashScreen");
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				// The retry goes back through CheckAndLoadGameplay, so stamina and health are
				// checked again before resending.
				GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
				{
					CheckAndLoadGameplay();
				});
				
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Fail", "SplashScreen");
				break;
			}
			// Runs after every response code, so the loading screen shown above is always hidden.
			GM_UILoadingScreenController.HideLoadingScreen();
		});
	}

	IEnumerator lightsBlink()
	{
		topBarLights.stopCurrentAnim();
		// The current light animation is stopped, and 0.2 seconds later the blink animation
		// starts.
		yield return new WaitForSeconds(0.2f);
		topBarLights.playAnimation(LightAnimScript.AnimationType.Blink, 3);
	}
	
	void missionCompleteTest()
	{
		// Reports a completed mission with fixed values. On success it loads LoadingScene with
		// MainMenu as the target, and on failure the error screen's retry calls it again.
		ServerCallHandler.SyncMissionComplete(this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue, 0, 10, 10, 0, Constants.Opponent_Gang_ID, true, (code, message)=>
		{
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("MC Success: " + message);
				SwitchScreenScript.Target = "MainMenu";
				Application.LoadLevel("LoadingScene");
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
				{
					missionCompleteTest(); // retry
				});
				break;
			}
		});
	}
	
	void OnPvpScreenButtonPressed()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnline");
		// Retries and the register callback call the overload directly, so the FightOnline event
		// is logged only from the button.
		OnPvpScreenButtonPressed(true);
	}
	
	void OnPvpScreenButtonPressed(bool noEvent)
	{
		Constants.isPlayedWithFB = false;
		ShowCharacterScreen();
		// If the user has registered show the fighters list, else show the register screen
		// Here the user will be played against fighters from his country only
		// for individual battles he has to select the country himself
		if (Constants.CachedServerData_GangBO.ispvpactive == 1 && Constants.CachedServerData_GangBO.CountryID > 0)
		{
			IsUsingFightersList=true;
			// A list already loaded is shown again without a new server call.
			if(fightersListLoaded)
			{
				pvpScreen.gameObject.SetActive(true);
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnlineScreen");
				pvpScreen.Show();
				PushBackButtonEventForScreen(()=>
				{
					pvpScreen.Hide();
					IsUsingFightersList = false;
				});
			}
			else
			{
				GM_UILoadingScreenController.ShowLoadingScreen();
				ServerCallHandler.GetFightersList(this, (code, message, list, totalUsers)=>
				{
					switch(code)
					{
					case ServerConstants.ResponceStatusCodes.Success:
						ServerCallHandler.PrintMessageInLog("Fighters list Success: " + message);
						pvpScreen.gameObject.SetActive(true);
						GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnlineScreen");
						pvpScreen.Show(list, totalUsers);
						PushBackButtonEventForScreen(()=>
						{
							pvpScreen.Hide();
							IsUsingFightersList = false;
						});
						// Clears the Facebook flag because only one list type is cached at a time,
						// so switching modes fetches that list again.
						fightersListLoaded = true;
						FBfightersListLoaded = false;
						break;
					default:
						ServerCallHandler.PrintMessageInLog("Network error: " + message);
						GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
						{
							OnPvpScreenButtonPressed(true);
						});
						break;
					}
					GM_UILoadingScreenController.HideLoadingScreen();
				});
			}
		}
		else
		{
			registerScreen.Show(()=>
			{
				OnPvpScreenButtonPressed(true);	
			});
			PushBackButtonEventForScreen(()=>
			{
				registerScreen.Hide();
			});
		}
	}
	
	void PlayWithFBFriends()
	{
		ShowCharacterScreen();
		Constants.isPlayedWithFB = true;
		// Unlike the country PvP path, this checks only that PvP is active.
		if(Constants.CachedServerData_GangBO.ispvpactive == 1)
		{
			IsUsingFightersList=true;
			if(FBfightersListLoaded)
			{
				pvFBScreen.gameObject.SetActive(true);
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightFBFriendsScreen");
				pvFBScreen.Show();
				PushBackButtonEventForScreen(()=>
				{
					pvFBScreen.Hide();
					IsUsingFightersList = false;
				});
				// The hide is needed in every branch because OnPlayWithFBFriendsButtonPressed
				// shows a loading screen before calling this method.
				GM_UILoadingScreenController.HideLoadingScreen();
			}
			else
			{
				GM_UILoadingScreenController.ShowLoadingScreen();
				// fbUser must have been filled by OnPlayWithFBFriendsButtonPressed first; only that
				// path sets it.
				ServerCallHandler.GetFBFightersList(this, fbUser.friends.data, (code, message, list, totalUsers)=>
				{
					switch(code)
					{
					case ServerConstants.ResponceStatusCodes.Success:
						ServerCallHandler.PrintMessageInLog("Fighters list Success: " + message);
						pvFBScreen.gameObject.SetActive(true);
						GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightFBFriendsScreen");
						// Adds each invitable friend to the server's fighters list as an entry
						// with GangId 0 and the friend's Facebook id as FBInviteToken.
						foreach(Datum2 friend in fbUser.invitable_friends.data)
						{
							gangBO gang = new gangBO();
							gang.GangId = 0;
							gang.name = friend.first_name;
							gang.pictureUrl = friend.picture.data.url;
							gang.FBInviteToken = friend.id;
							list.Add(gang);
						}
						pvFBScreen.ShowFB(list, totalUsers);
						PushBackButtonEventForScreen(()=>
						{
							pvFBScreen.Hide();
							IsUsingFightersList = false;
						});
						FBfightersListLoaded = true;
						fightersListLoaded = false;
						break;
					default:
						ServerCallHandler.PrintMessageInLog("Network error: " + message);
						GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
						                                           {
							PlayWithFBFriends();
						});
						break;
					}
					GM_UILoadingScreenController.HideLoadingScreen();
				});
			}
		}
		else
		{
			registerScreen.Show(()=>
			{
				PlayWithFBFriends();	
			});
			PushBackButtonEventForScreen(()=>
			{
				registerScreen.Hide();
			});
			GM_UILoadingScreenController.HideLoadingScreen();
		}
	}
	
	void OnPlayWithFBFriendsButtonPressed()
	{
		GM_UILoadingScreenController.ShowLoadingScreen();
		// Requests the player's first name, friends with their install flag, and invitable friends
		// from the Facebook Graph API, with up to 10000 of each and 128x128 pictures.
		FacebookShare.Instance.MakeAPICall("?fields=id,first_name,friends.limit(10000).fields(first_name,id,picture.width(128).height(128),installed),invitable_friends.limit(10000).fields(first_name,id,picture.width(128).height(128))", (data)=>
		{
			// A null response shows an error screen whose retry repeats the whole request.
			if (data == null)
			{
				GM_UILoadingScreenController.HideLoadingScreen();
				GM_UIErrorScreenController.ShowErrorScreen("Could not reach your friends", OnPlayWithFBFriendsButtonPressed);
				return;
			}
			fbUser = ServerConstants.GetValueFromJSON<FBRootObject>(data);
			Constants.FBusername = fbUser.first_name;
			PlayWithFBFriends();
		});
	}
	
	void LoadLeaderboard()
	{
		leaderboardStatus = 0;
		ServerCallHandler.LoadLeaderboard(this, 1, (code, message, leaderBoard, news)=>
		                                  {
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
				leaderboardStatus = 1;
				LoadValuesFromLeaderboard(leaderBoard,news);
				// The leaderboard may already be open with a loading screen; that screen is hidden
				// once the data arrives, or once the request fails.
				if (isShowingConnectingForLeaderboard)
				{
					isShowingConnectingForLeaderboard = false;
					GM_UILoadingScreenController.HideLoadingScreen();
				}
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				leaderboardStatus = -1;
				if (isShowingConnectingForLeaderboard)
				{
					isShowingConnectingForLeaderboard = false;
					GM_UILoadingScreenController.HideLoadingScreen();
				}
				break;
			}
		});
		
		// When the player returns from gameplay with the store tutorial done and a fighters list
		// was in use, the leaderboard opens at once. This can happen before the request above
		// finishes, in which case OnLeaderboardPressed waits with a loading screen.
		if (Constants.isComingFromGameplay && PreferenceManager.getStoreTutorialShown())
		{
			if(IsUsingFightersList)
			{
				OnLeaderboardPressed();
			}
			
			AdManager.ShowAdmonInterstitial();
		}
	}
	
	public void LoadValuesFromLeaderboard(LeaderBoard board, List<LeaderBoardNewsBo> news)
	{
		leaderboard.SetupLeaderboard(board, board.dailyRemainingSeconds, board.MonthlyRewardLeaderBoard, 1 , news);
	}	
	
	void OnFacebookInvitePressed()
	{
		FacebookShare.Instance.inviteFriends();
	}
	
	void OnLeaderboardPressed()
	{
		leaderboard.Show();
		
		// Read before isComingFromGameplay is cleared, so only the first leaderboard opened after
		// returning reopens the PvP flow on back. The Facebook path fetches the friends again.
		bool shouldOpenPVP = (Constants.isComingFromGameplay && IsUsingFightersList);
		Constants.isComingFromGameplay=false;
		
		PushBackButtonEventForScreen(()=>
		{
			leaderboard.Hide();
			
			if(shouldOpenPVP)
			{
				if(Constants.isPlayedWithFB)
					OnPlayWithFBFriendsButtonPressed();
				else
					OnPvpScreenButtonPressed();
			}
		});
		
		// While the request is pending, a loading screen is shown, and LoadLeaderboard's callback
		// hides it. After a failure the leaderboard calls OnDailyPressed instead; after a success
		// nothing more is needed.
		if (leaderboardStatus == 0)
		{
			GM_UILoadingScreenController.ShowLoadingScreen("Loading");
			isShowingConnectingForLeaderboard = true;
		}
		else if (leaderboardStatus < 0)
			leaderboard.OnDailyPressed();
		
		AdManager.ShowPHContent("gangwars_leaderboard_promo");
	}
	
	public void OnNewsPressed()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "News");
		
		// After the first successful load, the screen reopens without a server call.
		if (isNewsLoaded)
		{
			newsScreen.Show();
			PushBackButtonEventForScreen(()=>
			{
				newsScreen.Hide();
			});
		}
		else
		{
			GM_UILoadingScreenController.ShowLoadingScreen();
			ServerCallHandler.GetNewsList( this, 0, (code, message, list)=>
			{
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("News list Success: " + message);
					LoadAndShowNewsList(list);
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					GM_UIErrorScreenController.ShowErrorScreen(message, ()=>
					                                           {
						 OnNewsPressed();	
					});
					break;
				}
				GM_UILoadingScreenController.HideLoadingScreen();
			});
		}
	}
	
	void LoadAndShowNewsList(List<NewsBO> list)
	{
		// lastNewsId ends as the highest NewsId from the server, or -1 if the list is empty. Each
		// server item gets EventDate = now minus EventBeforeMinutes.
		int lastNewsId = -1;
		if (list.Count > 0)
		{
			lastNewsId = list[0].NewsId;
			for (int i = 0; i < list.Count; i ++)
			{
				if (list[i].NewsId > lastNewsId)
					lastNewsId = list[i].NewsId;
				
				TimeSpan timeBefore = TimeSpan.FromMinutes(list[i].EventBeforeMinutes);
				list[i].EventDate = System.DateTime.Now.Subtract(timeBefore);
			}
		}
		
		// Saved items that are not in the new list get their age text recomputed from the stored
		// EventDate and are appended after the server items.
		List<NewsBO> savedNewsList = ServerConstants.GetValueFromJSON<List<NewsBO>>(PreferenceManager.GetNewsJSON());
		// check for existing news
		if (savedNewsList.Count > 0)
		{
			for (int i = 0; i < savedNewsList.Count; i ++)
			{
				bool found = false;
				for (int j = 0; j < list.Count; j ++)
				{
					if (list[j].NewsId == savedNewsList[i].NewsId)
					{
						found = true; break;
					}
				}
				
				if (!found)
				{
					TimeSpan timeBefore = System.DateTime.Now - savedNewsList[i].EventDate;
					// Examples: 1 day 3 hours gives "1D 3h ago", 2 days exactly gives "2D", 2
					// hours exactly gives "2h", 45 minutes gives "45m ago", and under a minute
					// gives "just now".
					if(timeBefore.Days > 0)
					{
						savedNewsList[i].EventBefore = timeBefore.Days.ToString() + "D";
						if(timeBefore.Hours > 0)
							savedNewsList[i].EventBefore += " " + timeBefore.Hours + "h ago";
					}
					else if(timeBefore.Hours > 0)
					{
						savedNewsList[i].EventBefore = timeBefore.Hours.ToString() + "h";
						if(timeBefore.Minutes > 0)
							savedNewsList[i].EventBefore += " " + timeBefore.Minutes + "m ago";
					}
					else if(timeBefore.Minutes > 0)
					{
						savedNewsList[i].EventBefore = timeBefore.Minutes + "m ago";
					}
					else
					{
						savedNewsList[i].EventBefore = "just now";
					}
					list.Add(savedNewsList[i]);
				}
			}
		}
		
		// Keeps at most 50 items by removing from the end, which drops appended saved items before
		// server items.
		while (list.Count > 50)
			list.RemoveAt(list.Count - 1);
		
		// The merged list is saved as unencrypted JSON, so server items are stored locally before
		// the server is asked to delete them below.
		PreferenceManager.SetNewsJSON(ServerConstants.GetJSONFromObjectNoEncryption(list));
		isNewsLoaded = true;
		newsScreen.Show(list);
		PushBackButtonEventForScreen(()=>
		{
			newsScreen.Hide();
		});
		
		// Deletion is requested only when the server returned at least one item with a positive
		// id.
		if (lastNewsId > 0)
			ServerCallHandler.DeleteNews(this, lastNewsId);
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
			print ("OnApplicationResume");
			
			// On resume only, the current health and stamina values are synced to the server.
			ServerCallHandler.SyncEnergyHealthStamina(this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue);
		}
	}
}
