/*
 * Runs one match between the player's and the opponent's spinners. Awake sets the ball count and
 * the top-bar UI, and OnEnable subscribes to static button, spinner and kill events. A spin click
 * spins both spinners and locks the button. Each spinner then reports through OnResultPerformed,
 * and every second report scores the turn and either unlocks spinning or ends the match. A kill or
 * the last ball picks a winner, which setValues sends to the server before showing the result
 * screen. GPC.isGameOver is shared static state that stops further spins and results once set.
 */
using System;
using UnityEngine;

using GenericMenus;
using Action = System.Action;

public class SlotsGameplayScript : MonoBehaviour {
    // ReSharper disable once InconsistentNaming
    public const int STANDARD_BALLS = 18;
    public const int TUTORIAL_BALLS = 4;
    public const int SWITCH_STAND_BALLS = 6;

    public int TOTAL_BALLS;
    private int balls_bowled ;
    public GM_UITopBarController topBar;
    public GameObject inAppButton;
    public tk2dUIItem btnSpin;
    public SpinnerScript playerSpinner;
    public SpinnerScript opponenetSpinner;
    public FailCompleteScript failComplete;
    private bool isSpinning;
    public GameplayLightManager lightManager;
    public GameObject introDialog;
    public GameplayTutorialScript tutorialScript;
    public InAppScreenHandler inAppScreen;
    public DebugGOScript GOScript;
    public OverCompleteScript overChangeScript;
    float NEXT_SPIN_DELAY = 0.1f;
    float NEXT_SCREEN_DELAY = 3f;

    public TextMesh bowlCountText;
    GPC.User winner;

    void Awake() {
        if (!PreferenceManager.getGameTutorialShowin()) {
            // getGameTutorialShowin returning false means the tutorial runs, with a 4-ball match
            // instead of 18.
            TOTAL_BALLS = TUTORIAL_BALLS;
        } else {
            TOTAL_BALLS = STANDARD_BALLS;
        }
        bowlCountText.text = TOTAL_BALLS.ToString();

        // Range(0, 100) returns 0 to 99, so Day is chosen for 51 to 99: 49 chances in 100.
        overChangeScript.setTime(UnityEngine.Random.Range(0, 100) > 50 ? OverCompleteScript.DayTime.Day : OverCompleteScript.DayTime.Night);

        inAppButton.SetActive(false);

        topBar.UpdateCash(GM_UIConstants.getUserCash());

        GM_UIConstants.UserLevelInfo levelInfo = GM_UIConstants.getUserLevelInfo();
        // Level progress is (current − min) / (max − min). For example, min 100, max 200 and
        // current 150 gives 0.5.
        topBar.UpdateLevelUI(levelInfo.USER_LEVEL, (float)(levelInfo.USER_LEVEL_CURRENT_XP - levelInfo.USER_LEVEL_MIN_XP) / (float)(levelInfo.USER_LEVEL_MAX_XP - levelInfo.USER_LEVEL_MIN_XP));

        if (!PreferenceManager.getGameTutorialShowin()) {
            introDialog.SetActive(false);
            tutorialScript.showTutorial();
        } else {
            tutorialScript.gameObject.SetActive(false);
        }

        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SpinScreen", "EquipWeaponsDialogue");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SpinScreen");
    }

    void OnEnable() {
        // The handlers hook onto static events and must be removed in OnDisable, or a destroyed
        // instance would still be called.
        btnSpin.OnClick += OnSpinClicked;
        SpinnerScript.OnSpinningFinished += OnSpinEnd;
        ConfidenceBarScript.OnKilled += OnKilled;
        GM_UITopBarController.onBackPressed += onTopBarBackPressed;
        SpinnerScript.OnResultPerformed += OnResultPerformed;
    }

    void OnDisable() {
        btnSpin.OnClick -= OnSpinClicked;
        SpinnerScript.OnSpinningFinished -= OnSpinEnd;
        ConfidenceBarScript.OnKilled -= OnKilled;
        GM_UITopBarController.onBackPressed -= onTopBarBackPressed;
        SpinnerScript.OnResultPerformed -= OnResultPerformed;
    }

    void onTopBarBackPressed() {
        // The back button is ignored during the tutorial. Otherwise an open in-app screen is
        // closed before leaving to the main menu is allowed.
        if (!PreferenceManager.getGameTutorialShowin()) {
            return;
        }

        if (!GPC.inAppShowing) {
            SwitchScreenScript.Target = "MainMenu";
            Application.LoadLevel("LoadingScene");
        } else {
            GPC.inAppShowing = false;
            inAppScreen.Hide();
        }
    }

    void OnKilled(GPC.User userKilled) {
        // Only the first kill counts; isGameOver also blocks later spins and the end-of-balls path
        // in OnResultPerformed.
        if (!GPC.isGameOver) {
            playerSpinner.energyBarHandler.disableAllButtons();
            SoundManager.Instance.playNormalSound("die");
            if (userKilled == GPC.User.Local) {
                playerSpinner.deathAnimation();
                opponenetSpinner.winAnimation();
            } else {
                opponenetSpinner.deathAnimation();
                playerSpinner.winAnimation();
            }
            GPC.isGameOver = true;
            btnSpin.collider.enabled = false;
            winner = userKilled == GPC.User.Local ? GPC.User.Opponent : GPC.User.Local;
            if (!PreferenceManager.getGameTutorialShowin())
            {
                // Invoke finds methods by name string, so renaming showTutorialComplete or
                // showNextScreen silently stops these calls.
                Invoke("showTutorialComplete", 2.5f);
            } else {
                Invoke("showNextScreen", NEXT_SCREEN_DELAY);
            }
        }
    }

    void showTutorialComplete () {
        tutorialScript.showTutorialComplete();
    }

    public void showNextScreen() {
        GM_UILoadingScreenController.ShowLoadingScreen("Saving");
        setValues(winner);
    }

    private void OnSpinClicked() {
        if (GPC.isGameOver) {
            return;
        }

        // isSpinning and the disabled collider keep the button locked until OnResultPerformed or
        // tutorialSpinEnable releases it. The counter shows the balls left: with 18, the first
        // click shows 17.
        if (!isSpinning) {
            balls_bowled++;
            bowlCountText.text = (TOTAL_BALLS - balls_bowled).ToString();
            isSpinning = true;
            btnSpin.collider.enabled = false;

            playerSpinner.spin();
            opponenetSpinner.spin();
        }
    }

    void OnSpinEnd(bool canBeProcessed) {
        Debug.Log("SPIN END");
        if (PreferenceManager.getGameTutorialShowin()) {
            return;
        }

        // Only acts during the tutorial, and only when the spinner marks the spin as processable.
        // It then pauses time and shows the screen for the step.
        if (!canBeProcessed) {
            return;
        }

        switch (GPC.TUTORIAL_STEP_NUMBER) {
            case 1:
                Time.timeScale = 0;
                tutorialPunch();
                break;

            case 2:
                Time.timeScale = 0;
                this.kickScreen();
                break;

            case 3:
                Time.timeScale = 0;
                this.tutorialBaseball();
                break;
        }
    }

    void tutorialPunch() {
        tutorialScript.showPunchScreen();
    }

    void tutorialBaseball() {
        tutorialScript.showBaseballScreen();
    }

    public void resumeTurn() {
        if (!PreferenceManager.getGameTutorialShowin()) {
            // Step 2 pauses time again and schedules the kick screen by name.
            if (GPC.TUTORIAL_STEP_NUMBER == 2) {
                Time.timeScale = 0;
                this.Invoke("kickScreen", 0);
            }
            return;
        }
    }

    void kickScreen() {
        tutorialScript.showKickScreen();
    }

    int counter;
    /// <summary>
    /// Shared by the kill and last-ball paths. A win replenishes 1 health and the other replenish
    /// values are 0. On any non-success status, the error screen's callback calls setValues again
    /// with the same winner, which repeats the call and its event logging until it succeeds.
    /// </summary>
    public void setValues(GPC.User userWon) {
        if (!PreferenceManager.getGameTutorialShowin()) {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "TutorialCompleteCallSent");
        }

        bool isWin = userWon == GPC.User.Local;
        int replenishEnergy = 0;
        int replenishStamina = 0;
        int replenishHealth = isWin ? 1 : 0;

        Debug.Log("%%%%%%%%%%%%%%%% YOU WON %%%%%%%%%%%%%%%%%%% : " + isWin);
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "CallSent", "EquipWeaponsDialogue");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "CallSent");
        ServerCallHandler.SyncMissionComplete (this, 10, HealthManager.HealthValue, StaminaManager.StaminaValue, replenishEnergy, replenishHealth, replenishStamina, 0, Constants.Opponent_Gang_ID, isWin, (ServerConstants.ResponceStatusCodes code, string message) => { 
            switch (code) {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("MC Success: " + message);
                    GM_UILoadingScreenController.HideLoadingScreen();
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "TutorialCompleteCallReceiveSuccess");
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "CallReciveSuccess");
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "CallReciveSuccess", "EquipWeaponsDialogue");
                    failComplete.showFailComplete (userWon);
                    break;

                default:
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "CallReceiveFail");
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "CallReceiveFail", "EquipWeaponsDialogue");
                    ServerCallHandler.PrintMessageInLog("Network error: " + message);
                    GM_UIErrorScreenController.ShowErrorScreen(message, false, () => {
                        setValues(userWon);
                    });

                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "CallReceiveFail");
                    break;
            }
        });
    }

    public void updateStats() {
        // These install static hooks that read live values. Awake calls getUserCash and
        // getUserLevelInfo, so both hooks need assigning before Awake runs.
        GM_UITopBarController.getHealthPercentage = ()=>HealthManager.HealthPercentage;
        GM_UITopBarController.getStaminaPercentage = ()=>StaminaManager.StaminaPercentage;
        GM_UIConstants.setUserCash = (coins) => {
            Constants.setPlayerCoins (coins);
        };
        GM_UIConstants.getUserCash = () => { return Constants.getPlayerCoins (); };
        GM_UIConstants.getUserLevelInfo = () => {
            GM_UIConstants.UserLevelInfo levelInfo = new GM_UIConstants.UserLevelInfo ();
            levelInfo.USER_LEVEL = PreferenceManager.getXP_LEVEL (out levelInfo.USER_LEVEL_CURRENT_XP, out levelInfo.USER_LEVEL_MAX_XP, out levelInfo.USER_LEVEL_MIN_XP);
            return levelInfo;
        };
    }

    public void tutorialSpinEnable() {
        isSpinning = false;
        btnSpin.collider.enabled = true;
    }

    public void OnResultPerformed() {
        // Counts result reports from both spinners. An even count means both sides have finished
        // the current ball.
        counter++;

        // Twelve reports are six balls, so the over switches every six balls (for example at
        // counter 12 and 24), but not after the final ball.
        if ((counter % 12) == 0 && balls_bowled != TOTAL_BALLS) {
            overChangeScript.switchOver();
        }

        if ((counter % 2) == 0) {
            Debug.Log("Player Current Turn Score : "+playerSpinner.CurrentScore +"\tDamage Received : "+ playerSpinner.DamageReceived);
            Debug.Log("Opponent Current Turn Score : "+opponenetSpinner.CurrentScore +"\tDamage Received : "+ opponenetSpinner.DamageReceived);
            // The per-turn score and damage of each side go through
            // CA.applyPlayerAttributesOnScore, and the result is passed to updateTotalScoreAndUi.
            // The per-turn fields are cleared afterwards so the next ball starts from zero.
            var playerCalScore = CA.applyPlayerAttributesOnScore(playerSpinner, playerSpinner.Character, playerSpinner.CurrentScore, playerSpinner.DamageReceived);
            var opponentCalScore = CA.applyPlayerAttributesOnScore(opponenetSpinner, opponenetSpinner.Character, opponenetSpinner.CurrentScore, opponenetSpinner.DamageReceived);

            playerSpinner.updateTotalScoreAndUi(playerCalScore);
            opponenetSpinner.updateTotalScoreAndUi(opponentCalScore);
            playerSpinner.DamageReceived = playerSpinner.CurrentScore = 0;
            opponenetSpinner.DamageReceived = opponenetSpinner.CurrentScore = 0;
            playerSpinner.isOut = false;
            opponenetSpinner.isOut = false;

            // Check for game complete; a kill has already ended the match and scheduled its screen.
            if (balls_bowled == TOTAL_BALLS) {
                if (GPC.isGameOver) {
                    return;
                }
                if (GPC.isDebugMode)  {
                    Invoke("showDebugComplete", 2f);
                } else {
                    winner = getResult(playerSpinner.TotalScore, opponenetSpinner.TotalScore);
                    if (!PreferenceManager.getGameTutorialShowin()) {
                        Invoke("showTutorialComplete", 2.5f);
                    } else {
                        Invoke("showNextScreen", NEXT_SCREEN_DELAY);
                    }
                }
            } else {
                // More balls remain, so the spin lock is released. During the tutorial the button
                // stays disabled until tutorialSpinEnable turns it back on.
                isSpinning = false;
                if (PreferenceManager.getGameTutorialShowin()) {
                    btnSpin.collider.enabled = true;
                }
            }
        }
    }

    public void showDebugComplete() {
        GOScript.setDetails(playerSpinner.TotalScore, opponenetSpinner.TotalScore);
    }


    public GPC.User getResult(int pUserScore, int pOpScore) {
        // A tie goes to the local player; for example, 30 against 30 returns Local.
        if (pUserScore > pOpScore) {
            return GPC.User.Local;
        }

        if (pUserScore < pOpScore) {
            return GPC.User.Opponent;
        }

        return GPC.User.Local;
    }
}
