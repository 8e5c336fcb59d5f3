/*
 * A persistent object that requests an interstitial ad and shows launch content when it is
 * created, then treats Escape or Space as a back key. In gameplay the key returns to the main menu
 * through LoadingScene. If the in-app screen is open, it closes that screen instead. In other
 * scenes it calls the menu root's back handler, once the store tutorial has been shown.
 */
using UnityEngine;
using GenericMenus;

public class GameState : MonoBehaviour {

    private SlotsGameplayScript gameplay;

    void Awake()
    {
        DontDestroyOnLoad(this);

        AdManager.RequestAdMobInterstitial();
        AdManager.ShowPHContent("game_launch");
    }

    void Update()
    {
        // Back input is ignored while getGameTutorialShowin returns false.
        if (PreferenceManager.getGameTutorialShowin() == false) return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Space))
        {
            if (Application.loadedLevelName.Equals("SlotsGameplay"))
            {
                if (!GPC.inAppShowing) {
                    SwitchScreenScript.Target = "MainMenu";
                    Application.LoadLevel("LoadingScene");
                } else {
                    saveGameplay();
                    if (gameplay != null)
                    {
                        GPC.inAppShowing = false;
                        gameplay.inAppScreen.Hide();
                    }
                }
            }
            else if (PreferenceManager.getStoreTutorialShown())
            {
                GM_UIRootController.OnBackPressed();
            }
        }
    }

    /// <summary>
    /// Finds the SlotsGameplayScript on the object tagged GPC.T_GAMEPLAY on first use only, and
    /// keeps it for later calls.
    /// </summary>
    private void saveGameplay() {
        if (gameplay == null) {
            gameplay = GameObject.FindGameObjectWithTag(GPC.T_GAMEPLAY).GetComponent<SlotsGameplayScript>();
        }
    }
}
