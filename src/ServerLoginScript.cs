/*
 * Runs the login call as soon as the scene starts, behind a loading screen. On Success it logs the
 * message, sets SwitchScreenScript.Target to "MainMenu" and loads "LoadingScene". Every other
 * status code goes to an error screen whose action calls Login again.
 */
using UnityEngine;
using GenericMenus;

public class ServerLoginScript : MonoBehaviour
{
    /// <summary>
    /// Logs this device in; the main menu loads once the server has answered, and a failure offers a
    /// retry.
    /// </summary>
    void Start()
    {
        Login();
    }

    void Login()
    {
        GM_UILoadingScreenController.ShowLoadingScreen();
        ServerCallHandler.Login(this, (code, message) =>
        {
            // The loading screen is hidden before either branch runs. A retry therefore starts
            // from a clean screen, and Login shows the loading screen again.
            GM_UILoadingScreenController.HideLoadingScreen();
            switch (code)
            {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Login Success: " + message);
                    SwitchScreenScript.Target = "MainMenu";
                    Application.LoadLevel("LoadingScene");
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("Network error: " + message);
                    // The retry action re-enters Login, which sends a new call; nothing limits how
                    // many times it can repeat.
                    GM_UIErrorScreenController.ShowErrorScreen(message, () =>
                    {
                        Login();
                    });
                    break;
            }
        });
    }
}
