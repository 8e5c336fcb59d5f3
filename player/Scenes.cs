using GenericMenus;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The scenes by the names the code loads, and the pieces several of them share.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Splash", Splash);
        EngineHost.RegisterScene("LoadingScene", Loading);
        EngineHost.RegisterScene("ServerLogin", ServerLogin);
        EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
        EngineHost.RegisterScene("SlotsGameplay", GameplayScene.Build);
    }

    /// <summary>
    /// The objects that live for the whole run, then the splash that moves on to the login.
    /// </summary>
    static void Splash()
    {
        Obj("GameState").AddComponent<GameState>();
        Obj("TapStream").AddComponent<TapStreamManager>();
        Obj("FuelPushService").AddComponent<FuelPushServiceHandler>();
        ItemManager items = Obj("ItemManager").AddComponent<ItemManager>();
        items.attack = ItemCatalog.Attack;
        items.defense = ItemCatalog.Defense;
        items.health = ItemCatalog.Health;
        items.energy = new System.Collections.Generic.List<SlotItemDO>();
        items.coin = new System.Collections.Generic.List<SlotItemDO>();
        items.surpriseAttack = ItemCatalog.SurpriseRun;
        items.surpriseDefense = ItemCatalog.SurpriseOut;
        Obj("Splash").AddComponent<DummySplashScript>();
    }

    static void Loading()
    {
        SwitchScreenScript loading = Obj("Loading").AddComponent<SwitchScreenScript>();
        loading.loading = Text(loading.gameObject, "LoadingText", "Loading");
    }

    static void ServerLogin()
    {
        GameObject root = Obj("ServerLogin");
        LoadingScreen(root);
        ErrorScreen(root);
        root.AddComponent<ServerLoginScript>();
    }

    public static void LoadingScreen(GameObject parent)
    {
        GM_UILoadingScreenController controller = Obj("LoadingScreen", parent).AddComponent<GM_UILoadingScreenController>();
        GameObject screen = Obj("LoadingPanel", controller.gameObject, false);
        controller.Set("screen", screen).Set("txtMessage", Text(screen, "LoadingMessage"));
    }

    public static void ErrorScreen(GameObject parent)
    {
        GM_UIErrorScreenController controller = Obj("ErrorScreen", parent).AddComponent<GM_UIErrorScreenController>();
        GameObject screen = Obj("ErrorPanel", controller.gameObject, false);
        controller.Set("screen", screen)
            .Set("txtMessage", Text(screen, "ErrorMessage"))
            .Set("closeButton", Button(screen, "ErrorClose", "CLOSE", controller.gameObject, "OnClosePressed").gameObject);
        Button(screen, "ErrorRetry", "RETRY", controller.gameObject, "OnRetryPressed");
    }

    /// <summary>
    /// A coin-pack screen, hidden at zero scale.
    /// </summary>
    public static InAppScreenHandler InAppScreen(GameObject parent)
    {
        GameObject go = Obj("InAppScreen", parent);
        go.transform.localScale = Vector3.zero;
        int packs = InAppHandler.CoinsQuantityArray.Length;
        tk2dUIItem[] buttons = new tk2dUIItem[packs];
        TextMesh[] texts = new TextMesh[packs];
        for (int i = 0; i < packs; i++)
        {
            buttons[i] = Button(go, "Pack" + (i + 1), "BUY");
            texts[i] = Text(go, "PackCoins" + (i + 1));
        }
        return go.AddComponent<InAppScreenHandler>().Set("packButtons", buttons).Set("packTexts", texts);
    }

    /// <summary>
    /// Cash, level, health and stamina, with the in-app and back buttons.
    /// </summary>
    public static GM_UITopBarController TopBar(GameObject parent, InAppScreenHandler inAppScreen)
    {
        GameObject go = Obj("TopBar", parent);
        GM_UITopBarController bar = go.AddComponent<GM_UITopBarController>();
        bar.Set("txtCash", Text(go, "Cash"))
            .Set("txtLevel", Text(go, "Level"))
            .Set("levelBar", Obj("LevelBar", go))
            .Set("healthBar", Obj("HealthBar", go))
            .Set("txtHealth", Text(go, "Health"))
            .Set("staminaBar", Obj("StaminaBar", go))
            .Set("txtStamina", Text(go, "Stamina"))
            .Set("inAppScreen", inAppScreen);
        Button(go, "TopBarInApp", "+", go, "onTopBarInappPressed");
        Button(go, "TopBarBack", "BACK", go, "OnBackButtonPressed");
        return bar;
    }

    /// <summary>
    /// The social network bridge the menu and the result screen share from.
    /// </summary>
    public static FacebookShare Social(GameObject parent)
    {
        return Obj("FacebookShare", parent).AddComponent<FacebookShare>();
    }
}
