/*
 * Builds the main menu scene in code. Build creates the menu root, adds GangWarSlotsUIRoot, and
 * stores the screens on it through a chain of Set calls, each screen made by its own helper. Menu
 * buttons send their messages to the root, while buttons inside a screen mostly send to that
 * screen's own object. Screens start hidden either inactive or at zero scale through Hidden. The
 * character cards take their stats from CA, and the store takes its items from ItemCatalog.
 */
using GenericMenus;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The "MainMenu" scene: the menu root with its buttons, store, characters, register, leaderboard,
/// news and online-fight screens, and the shared top bar, popups and social bridge.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Seven names. Their count sets how many PlayerItemDO records CharacterScreen builds, and each
    /// index picks the id Character_01 to Character_07.
    /// </summary>
    static readonly string[] CharacterNames = { "The Rookie", "Big Hitter", "Hot Head", "The Wall", "Professor", "Captain", "Iron Man" };

    public static void Build()
    {
        GameObject root = Obj("MenuRoot");
        GangWarSlotsUIRoot menu = root.AddComponent<GangWarSlotsUIRoot>();
        // The in-app screen is made first because the top bar takes it.
        InAppScreenHandler inApp = Scenes.InAppScreen(root);
        GM_UITopBarController topBar = Scenes.TopBar(root, inApp);

        GameObject logo = Obj("Logo", root, new Vector3(0, 400, 0));
        Text(logo, "Title", "CRICKET SLOTS");
        Sprite(logo, "LogoBall", "ball").gameObject.AddComponent<CircleScript>().m_Speed = 2;

        GameObject buttons = Obj("MenuButtons", root);
        // Every menu button sends to root, where GangWarSlotsUIRoot lives. fightOnline is kept so
        // it can also be stored on the menu.
        GameObject play = Button(buttons, "Play", "PLAY", root, "OnStoreButtonPressed").gameObject;
        Sprite(play, "PlayGlow").gameObject.AddComponent<UpDownAnimScripts>();
        GameObject fightOnline = Button(buttons, "FightOnline", "FIGHT ONLINE", root, "OnPvpScreenButtonPressed").gameObject;
        Button(buttons, "FBFriends", "PLAY WITH FRIENDS", root, "OnPlayWithFBFriendsButtonPressed");
        Button(buttons, "Leaderboard", "LEADERBOARD", root, "OnLeaderboardPressed");
        Button(buttons, "News", "NEWS", root, "OnNewsPressed");
        Button(buttons, "Invite", "INVITE", root, "OnFacebookInvitePressed");

        // The helpers run in the order of this chain, which is also the order their objects are
        // added under the root. The logo's slider runs between y 250 and its starting y of 400.
        menu.Set("logo", Slider(logo, new Vector3(0, 250, 0), new Vector3(0, 400, 0)))
            .Set("characterScreen", CharacterScreen(root))
            .Set("topBarLights", Lights(root))
            .Set("fightOnlineButton", fightOnline)
            .Set("tutorialScreen", TutorialScreen(root))
            .Set("storeScreen", StoreScreen(root))
            .Set("registerScreen", RegisterScreen(root))
            .Set("pvpScreen", PvpScreen(root, "Pvp"))
            .Set("pvFBScreen", PvpScreen(root, "FBPvp"))
            .Set("leaderboard", Leaderboard(root))
            .Set("newsScreen", NewsScreen(root))
            .Set("healthRefillSuggestion", HealthSuggestion(root))
            .Set("healthRefillScreen", Notice(root, "HealthRefill", "NOT ENOUGH HEALTH: WAIT FOR IT TO REFILL"))
            .Set("energyRefillScreen", Notice(root, "EnergyRefill", "NOT ENOUGH STAMINA: WAIT FOR IT TO REFILL"))
            .Set("invisibleScreenBlocker", Obj("InvisibleScreenBlocker", root, false))
            .Set("topBar", topBar)
            .Set("inAppScreen", inApp);
        // The shared social, loading and error objects come last and are not stored on the menu.
        Scenes.Social(root);
        Scenes.LoadingScreen(root);
        Scenes.ErrorScreen(root);
    }

    /// <summary>
    /// An active object out of view at zero scale: GM_UIView.Show pops it in, Hide scales it away.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.transform.localScale = Vector3.zero;
        return go;
    }

    /// <summary>
    /// A button that sends its method to its own object.
    /// </summary>
    static tk2dUIItem SelfButton(GameObject parent, string name, string caption, string method)
    {
        // Button gets a null target, so sendMessageTarget is set right after to the button's own
        // object. The method then reaches components on that same object, such as a store row's
        // GangWarSlotsItemHandler.
        tk2dUIItem item = Button(parent, name, caption, null, method);
        item.sendMessageTarget = item.gameObject;
        return item;
    }

    /// <summary>
    /// Callers pass the shown position first and the starting, off-screen one second: (0, -100)
    /// then (0, -600) for the character screen.
    /// </summary>
    static AnimateTweenUsingPositionArray Slider(GameObject go, params Vector3[] positions)
    {
        return go.AddComponent<AnimateTweenUsingPositionArray>().Set("positions", positions);
    }

    /// <summary>
    /// A zero-scale screen with one message text and the GM_UIView that shows it; used for the
    /// health and stamina refill notices.
    /// </summary>
    static GM_UIView Notice(GameObject parent, string name, string message)
    {
        GameObject go = Hidden(name, parent);
        Text(go, name + "Message", message);
        return go.AddComponent<GM_UIView>();
    }

    /// <summary>
    /// The six bulbs sit under a Lights child, while the animation script sits on the parent
    /// object.
    /// </summary>
    static LightAnimScript Lights(GameObject parent)
    {
        GameObject go = Obj("TopBarLights", parent);
        GameObject lights = Obj("Lights", go);
        for (int i = 0; i < 6; i++)
        {
            Sprite(lights, i.ToString(), "light").gameObject.AddComponent<tk2dSpriteAnimator>();
        }
        LightAnimScript script = go.AddComponent<LightAnimScript>();
        script.lightParent = lights;
        script.currentAnim = LightAnimScript.AnimationType.Sequential;
        script.tweenScale = 1.2f;
        return script;
    }

    /// <summary>
    /// The screen is inactive at first. Its PLAY button calls OnPlayPressed on the screen itself,
    /// and its message text goes to GangWarSlots_TutorialUI.
    /// </summary>
    static GangWarSlots_TutorialUI TutorialScreen(GameObject parent)
    {
        GameObject go = Obj("TutorialScreen", parent, false);
        Button(go, "TutorialPlay", "PLAY", go, "OnPlayPressed");
        return go.AddComponent<GangWarSlots_TutorialUI>().Set("txtMessage", Text(go, "TutorialMessage"));
    }

    /// <summary>
    /// Starts inactive below the screen; the root activates it and slides it up after 2 s.
    /// </summary>
    static AnimateTweenUsingPositionArray CharacterScreen(GameObject parent)
    {
        GameObject go = Obj("CharacterScreen", parent, new Vector3(0, -600, 0), false);
        GameObject cards = Obj("Cards", go);
        // All seven records are built but only four cards, so ui holds cards for players[0] to
        // players[3].
        PlayerItemDO[] players = new PlayerItemDO[CharacterNames.Length];
        CricketSlots_CharacterUIHandler[] ui = new CricketSlots_CharacterUIHandler[4];
        for (int i = 0; i < players.Length; i++)
        {
            string id = "Character_0" + (i + 1);
            // Stats come from CA per id. Confidence is fitness times 100, truncated, so 0.755
            // gives 75. Strike rate is scaled the same way but kept as text. The batting style's
            // underscores become spaces.
            players[i] = new PlayerItemDO
            {
                characterName = CharacterNames[i],
                characterID = id,
                unlockLevel = i + 1,
                confidence = (int)(CA.getFitnessValue(id) * 100),
                strikeRate = ((int)(CA.getStrikeRateValue(id) * 100)).ToString(),
                battingStyle = CA.getBattingStyle(id).ToString().Replace('_', ' ')
            };
        }
        for (int i = 0; i < ui.Length; i++)
        {
            ui[i] = Card(cards, i + 1, players[i]);
        }
        // The arrows and the controller sit on the screen object, which receives both arrow
        // messages.
        Button(go, "CharLeft", "<", go, "onLeftArrowPressed");
        Button(go, "CharRight", ">", go, "onRightArrowPressed");
        go.AddComponent<CricketSlotsPlayerController>().Set("Players", players).Set("itemsUI", ui);
        // The screen was created at y -600, the second slider position.
        return Slider(go, new Vector3(0, -100, 0), new Vector3(0, -600, 0));
    }

    static CricketSlots_CharacterUIHandler Card(GameObject parent, int n, PlayerItemDO player)
    {
        // Cards step 200 units from x -300, so Card1 to Card4 sit at -300, -100, 100 and 300.
        // Select and Buy send to the card, and the lock text sits under the lock overlay.
        GameObject card = Obj("Card" + n, parent, new Vector3(-300 + 200 * (n - 1), 0, 0));
        Sprite(card, "CharSprite" + n, player.characterID);
        GameObject lockOverlay = Obj("Lock" + n, card);
        return card.AddComponent<CricketSlots_CharacterUIHandler>()
            .Set("itemID", player.characterID)
            .Set("unlockLevel", player.unlockLevel)
            .Set("nameText", Text(card, "CharName" + n))
            .Set("Confidence", Text(card, "Confidence" + n))
            .Set("StrikeRate", Text(card, "StrikeRate" + n))
            .Set("BattingStyle", Text(card, "Style" + n))
            .Set("price", Text(card, "Price" + n))
            .Set("selectButton", Button(card, "Select" + n, "SELECT", card, "OnSelectPressed").gameObject)
            .Set("buyButton", Button(card, "Buy" + n, "BUY", card, "OnBuyPressed").gameObject)
            .Set("lockOverlay", lockOverlay)
            .Set("lockText", Text(lockOverlay, "LockText" + n));
    }

    static GM_UIView StoreScreen(GameObject root)
    {
        GameObject go = Hidden("StoreScreen", root);
        GangWarSlotsStoreController store = go.AddComponent<GangWarSlotsStoreController>();
        GangWarSlotsStoreItemsController items = go.AddComponent<GangWarSlotsStoreItemsController>();
        // Tab order is defence, attack, energy, health. The energy tab is a plain object with the
        // false flag and no button; the other three send their selection message to the store
        // object.
        tk2dSprite[] tabs =
        {
            Tab(Button(go, "DefenceTab", "DEFENCE", go, "onItemTypeDefenceSelected").gameObject, "tab_defence"),
            Tab(Button(go, "AttackTab", "ATTACK", go, "onItemTypeAttackSelected").gameObject, "tab_attack"),
            Tab(Obj("EnergyTab", go, false), "tab_energy"),
            Tab(Button(go, "HealthTab", "HEALTH", go, "onItemTypeHealthSelected").gameObject, "tab_health")
        };
        // Six item rows, each a button whose onItemClicked goes to itself.
        GangWarSlotsItemHandler[] rows = new GangWarSlotsItemHandler[6];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = StoreRow(go, i + 1, store);
        }
        Button(go, "StoreLeft", "<", go, "onLeftArrowPressed");
        Button(go, "StoreRight", ">", go, "onRightArrowPressed");
        GameObject slots = Obj("Slots", go);
        tk2dSprite[] equipment = new tk2dSprite[8];
        for (int i = 0; i < equipment.Length; i++)
        {
            equipment[i] = EquipSlot(slots, i + 1, store);
        }
        // FIGHT sends to the menu root, not to the store.
        Button(go, "Fight", "FIGHT", root, "OnGameplayButtonPressed");
        store.Set("itemsController", items).Set("message", Text(go, "StoreMessage")).Set("slotEquipment", equipment);
        // ToArray copies each catalog list into a new array for the items controller. SurpriseRun
        // and SurpriseOut are not passed.
        items.Set("storeHandler", store)
            .Set("attackItems", ItemCatalog.Attack.ToArray())
            .Set("defenceItems", ItemCatalog.Defense.ToArray())
            .Set("healthItems", ItemCatalog.Health.ToArray())
            .Set("itemsUI", rows)
            .Set("typeSprites", tabs);
        return go.AddComponent<GM_UIView>();
    }

    /// <summary>
    /// The tk2dButton switches between sprite and sprite_down. The added tk2dSprite is set to the
    /// up sprite, so the tab shows it before any press.
    /// </summary>
    static tk2dSprite Tab(GameObject go, string sprite)
    {
        tk2dButton button = go.AddComponent<tk2dButton>();
        button.buttonUpSprite = sprite;
        button.buttonDownSprite = sprite + "_down";
        tk2dSprite s = go.AddComponent<tk2dSprite>();
        s.SetSprite(sprite);
        return s;
    }

    static GangWarSlotsItemHandler StoreRow(GameObject parent, int n, GangWarSlotsStoreController store)
    {
        // The row object is itself the SELECT button, so the handler sits on the button and its
        // sprites and texts are the button's children.
        GameObject row = SelfButton(parent, "StoreItem" + n, "SELECT", "onItemClicked").gameObject;
        return row.AddComponent<GangWarSlotsItemHandler>()
            .Set("storeHandler", store)
            .Set("background", Sprite(row, "ItemBackground" + n, "info"))
            .Set("item", Sprite(row, "ItemSprite" + n))
            .Set("coinContainer", Sprite(row, "ItemCoins" + n, "coin"))
            .Set("Name", Text(row, "ItemName" + n))
            .Set("cost", Text(row, "ItemCost" + n))
            .Set("pay3Val", Text(row, "ItemPay3x" + n))
            .Set("pay4Val", Text(row, "ItemPay4x" + n))
            .Set("pay5Val", Text(row, "ItemPay5x" + n));
    }

    /// <summary>
    /// Slot button "1".."8" over its sprite; taps reach it only while the store lights its slot.
    /// </summary>
    static tk2dSprite EquipSlot(GameObject parent, int slot, GangWarSlotsStoreController store)
    {
        tk2dUIItem button = SelfButton(parent, slot.ToString(), "SLOT " + slot, "onSlotSelected");
        // Both the collider and the sprite's ScaleAnimation start disabled, so the slot neither
        // takes taps nor animates until they are enabled.
        button.collider.enabled = false;
        button.gameObject.AddComponent<GangWarSlotsEquipButtonHandler>().Set("store", store);
        tk2dSprite sprite = Sprite(button.gameObject, "SlotItem" + slot, "empty_slot");
        sprite.gameObject.AddComponent<ScaleAnimation>().enabled = false;
        return sprite;
    }

    static GangWarSlots_RegisterScreenHandler RegisterScreen(GameObject parent)
    {
        GameObject go = Hidden("RegisterScreen", parent);
        Text(go, "RegisterTitle", "CHOOSE YOUR TEAM");
        GameObject selector = Obj("TeamSelector", go);
        GameObject team = Obj("Team", selector);
        CountryItemDO[] countries = new CountryItemDO[14];
        for (int i = 0; i < countries.Length; i++)
        {
            // Country i takes TeamsList[i + 1], so entry 0 is skipped and the list needs at least
            // 15 entries; ids run t_1 to t_14.
            countries[i] = new CountryItemDO { countryName = Constants.TeamsList[i + 1], countryId = "t_" + (i + 1) };
        }
        // Only one team display is built. The controller gets all 14 countries and that single
        // handler, and the arrows under the selector send to it.
        selector.AddComponent<CricketSlotsTeamController>()
            .Set("CountryItems", countries)
            .Set("itemsUI", team.AddComponent<CricketSlotsCountryHandler>().Set("item", Sprite(team, "TeamFlag")).Set("countryName", Text(team, "TeamName")));
        Button(selector, "TeamLeft", "<", selector, "onLeftArrowPressed");
        Button(selector, "TeamRight", ">", selector, "onRightArrowPressed");
        Button(go, "Register", "REGISTER", go, "OnRegisterPressed");
        return go.AddComponent<GangWarSlots_RegisterScreenHandler>().Set("txtName", Text(go, "GangName"));
    }

    /// <summary>
    /// A fighters list: its first row sits in the layout container and is copied for the others.
    /// </summary>
    static GangWarSlotsPVPScreen PvpScreen(GameObject parent, string name)
    {
        // Called for both Pvp and FBPvp, so the screen, scroll, content and row names carry that
        // prefix to keep the two screens apart.
        GameObject go = Obj(name + "Screen", parent, false);
        TextMesh participants = Text(go, name + "Participants");
        GameObject area = Obj(name + "Scroll", go);
        tk2dUILayoutContainer content = Obj(name + "Content", area).AddComponent<tk2dUILayoutContainer>();
        area.AddComponent<tk2dUIScrollableArea>().ContentLayoutContainer = content;
        // The first row is placed in the layout container and also kept as prefabForParticipant.
        GameObject row = SelfButton(content.gameObject, name + "Row", "", "OnFightPressed").gameObject;
        row.AddComponent<tk2dUILayout>();
        GangWarSlots_ParticipantUI prefab = row.AddComponent<GangWarSlots_ParticipantUI>()
            .Set("characterSprite", Sprite(row, "FighterCharacter"))
            .Set("flagSprite", Sprite(row, "FighterFlag"))
            .Set("txtName", Text(row, "FighterName"))
            .Set("txtLevel", Text(row, "FighterLevel"))
            .Set("txtButton", row.GetComponent<TextMesh>());
        return go.AddComponent<GangWarSlotsPVPScreen>()
            .Set("autoScrollableArea", area.GetComponent<tk2dUIScrollableArea>())
            .Set("prefabForParticipant", prefab)
            .Set("participants", participants);
    }

    /// <summary>
    /// Bars 1-5 are the ranks, bar 6 the own team; bar 0 is never filled.
    /// </summary>
    static LeaderboardViewHandler Leaderboard(GameObject parent)
    {
        GameObject go = Hidden("LeaderboardScreen", parent);
        Transform[] bars = new Transform[7];
        for (int i = 0; i < bars.Length; i++)
        {
            // Bars are 80 units apart from y 300, so Bar0 is at 300 and Bar6 at -180. Each bar
            // gets Self and Other entries, created with the false flag.
            GameObject bar = Obj("Bar" + i, go, new Vector3(0, 300 - 80 * i, 0));
            Entry(bar, "Self", "Label2");
            Entry(bar, "Other", "Label");
            bars[i] = bar.transform;
        }
        // Daily rewards start active and weekly ones with the false flag, matching the daily tab's
        // initial tab_selected sprite.
        GameObject[] rewards = { Obj("DailyRewards", go), Obj("WeeklyRewards", go, false) };
        Text(rewards[0], "DailyRewardsTitle", "DAILY PRIZES");
        Text(rewards[1], "WeeklyRewardsTitle", "WEEKLY PRIZES");
        Button(go, "GWPlacement", "GANG WARS", go, "OnGWPlacementPressed");
        // The reward popup is built under parent, not under the leaderboard, with the false flag.
        // Its CLOSE button calls OnClosePressed on the popup itself.
        GameObject popup = Obj("RewardPopup", parent, false);
        Button(popup, "RewardClose", "CLOSE", popup, "OnClosePressed");
        return go.AddComponent<LeaderboardViewHandler>()
            .Set("positionBars", bars)
            .Set("timer", Text(go, "LeaderboardTimer"))
            .Set("participants", Text(go, "LeaderboardParticipants"))
            .Set("defaultSprite", "tab")
            .Set("selectedSprite", "tab_selected")
            .Set("buttons", new[] { LeaderboardTab(go, "DailyTab", "DAILY", "OnDailyPressed", "tab_selected"), LeaderboardTab(go, "WeeklyTab", "WEEKLY", "OnWeeklyPressed", "tab") })
            .Set("rewardScreens", rewards)
            .Set("rewardPopUp", popup.AddComponent<RewardPopupHandler>().Set("txtMessage", Text(popup, "RewardMessage")).Set("txtCoins", Text(popup, "RewardCoins")));
    }

    static void Entry(GameObject bar, string name, string label)
    {
        // Each entry holds an IconChar sprite, a text named by label and a KillVal text. The self
        // entry uses Label2 and the other Label.
        GameObject go = Obj(name, bar, false);
        Sprite(go, "IconChar");
        Text(go, label);
        Text(go, "KillVal");
    }

    static tk2dSprite LeaderboardTab(GameObject go, string name, string caption, string method, string sprite)
    {
        // The tk2dSprite goes on the button object and takes the starting sprite given. Both tabs'
        // messages go to the leaderboard object.
        tk2dSprite tab = Button(go, name, caption, go, method).gameObject.AddComponent<tk2dSprite>();
        tab.SetSprite(sprite);
        return tab;
    }

    static NewsViewHandler NewsScreen(GameObject parent)
    {
        // A zero-scale screen with a title and six rows, News1 to News6, handed to NewsViewHandler
        // in that order.
        GameObject go = Hidden("NewsScreen", parent);
        Text(go, "NewsTitle", "NEWS");
        TextMesh[] rows = new TextMesh[6];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = Text(go, "News" + (i + 1));
        }
        return go.AddComponent<NewsViewHandler>().Set("rows", rows);
    }

    static GM_UIHealthSuggestionScreenController HealthSuggestion(GameObject parent)
    {
        // A zero-scale screen. CONTINUE calls OnContinuePressed on the screen object, where the
        // controller is added.
        GameObject go = Hidden("HealthSuggestion", parent);
        Text(go, "HealthSuggestionMessage", "LOW HEALTH: REFILL BEFORE YOU FIGHT?");
        Button(go, "HealthContinue", "CONTINUE", go, "OnContinuePressed");
        return go.AddComponent<GM_UIHealthSuggestionScreenController>();
    }
}
