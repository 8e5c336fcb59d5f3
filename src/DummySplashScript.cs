/*
 * On start, points the shared menu cash getter and setter at Constants' coin storage and logs
 * splash-screen analytics. The registration step is logged only while the tutorial flag is false.
 * It then sets "ServerLogin" as the target for SwitchScreenScript and loads the loading scene.
 */
using UnityEngine;
using GenericMenus;

public class DummySplashScript : MonoBehaviour
{
    void Start()
    {
        GM_UIConstants.setUserCash = (coins) => 
        {
            Constants.setPlayerCoins(coins);
        };
        GM_UIConstants.getUserCash = () =>
        {
            return Constants.getPlayerCoins();
        };
        if (!PreferenceManager.getGameTutorialShowin())
        {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "SplashScreen");
        }
        GAEventLogger.AppendEvent(ref GAEventLogger.EquipCharacterFlow, "SplashScreen");
        GAEventLogger.AppendEvent(ref GAEventLogger.MainGameFlow, "SplashScreen"); 
        
        SwitchScreenScript.Target = "ServerLogin";
        Application.LoadLevel("LoadingScene");
 

    }
}
