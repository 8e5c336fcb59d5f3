/*
 * Builds the gameplay scene as a tree of Unity objects in code. Build makes the root, attaches the
 * match controller and fills its fields by calling one helper per part. Each helper creates its
 * objects under a parent, wires their components and returns the component the caller stores. Both
 * sides of the match come from the same Spinner helper and are then linked to each other. Item
 * sprites come from ItemCatalog, so the reels, attack buttons and offer show the ids listed there.
 */
using System;
using System.Linq;
using GenericMenus;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The "SlotsGameplay" scene: the match of the player against the opponent, 5 reels of 3 rows each.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// The eight attack ids, in catalog order. Each item button and the one-time offer get one
    /// sprite per id, so adding an attack item to ItemCatalog.Attack adds its sprite to both. The
    /// field is read when this class is first used, and ItemCatalog's own static initializer has
    /// filled the list by then.
    /// </summary>
    static readonly string[] AttackIds = ItemCatalog.Attack.Select(item => item.itemId).ToArray();

    /// <summary>
    /// Each key becomes the name of an AudioSource child of the sound manager, so renaming a key
    /// renames that child object.
    /// </summary>
    static readonly string[] SoundKeys = { "bhl", "bho", "die", "six", "out", "running", "countdownbeep", "countdownbeepend" };

    /// <summary>
    /// Creation order matters, because each helper takes earlier parts as arguments. The in-app
    /// screen exists before the top bar that takes it, and the top bar before its TopBarInApp child
    /// is looked up. Both spinners exist before they are linked, the player's spinner before the
    /// tutorial, and the top bar before the result dialog.
    /// </summary>
    public static void Build()
    {
        GameObject root = Obj("Gameplay");
        root.tag = GPC.T_GAMEPLAY;
        SlotsGameplayScript gameplay = root.AddComponent<SlotsGameplayScript>();
        ColorChanger colors = root.AddComponent<ColorChanger>();
        colors.search = Color.white;
        colors.replace = GPC.NightColor;

        gameplay.inAppScreen = Scenes.InAppScreen(root);
        gameplay.topBar = Scenes.TopBar(root, gameplay.inAppScreen);
        // FindChild returns null when the top bar has no child named TopBarInApp, and reading
        // gameObject from it then throws a NullReferenceException. That name has to stay in step
        // with Scenes.TopBar.
        gameplay.inAppButton = gameplay.topBar.transform.FindChild("TopBarInApp").gameObject;
        gameplay.bowlCountText = Text(root, "BallsLeft");
        gameplay.btnSpin = Button(root, "Spin", "SPIN");
        gameplay.btnSpin.gameObject.AddComponent<UpDownAnimScripts>();

        // The player sits at x -240 with character id 1 and unprefixed button names. The opponent
        // sits at x 240 with id 2 and the Op prefix, so its buttons are OpPunch, OpKick and
        // OpAttack1 to OpAttack3 rather than repeating the player's names.
        SpinnerScript player = Spinner(root, gameplay, "Player", "", GPC.User.Local, 1, -240);
        SpinnerScript opponent = Spinner(root, gameplay, "Opponent", "Op", GPC.User.Opponent, 2, 240);
        // The links go both ways and can only be made once both spinners exist. Each fighter's
        // opponentPos points at the other side's Characters object.
        player.opponentSpinner = opponent;
        opponent.opponentSpinner = player;
        player.character.opponentPos = opponent.character.characterParent.transform;
        opponent.character.opponentPos = player.character.characterParent.transform;
        gameplay.playerSpinner = player;
        gameplay.opponenetSpinner = opponent;

        // The eye candy, sound, loading, error and social objects are only parented to the root
        // and not stored on the controller.
        gameplay.introDialog = Intro(root);
        gameplay.overChangeScript = Stands(root);
        gameplay.tutorialScript = Tutorial(root, gameplay, player.energyBarHandler);
        gameplay.failComplete = Result(root, gameplay.topBar);
        gameplay.GOScript = DebugPanel(root);
        gameplay.lightManager = Lights(root);
        EyeCandy(root);
        Sounds(root);
        Scenes.LoadingScreen(root);
        Scenes.ErrorScreen(root);
        Scenes.Social(root);
    }

    /// <summary>
    /// One side of the match: its fighter, reels, paylines, score digits, confidence and energy bar.
    /// </summary>
    static SpinnerScript Spinner(GameObject parent, SlotsGameplayScript gameplay, string name, string prefix, GPC.User user, int charId, float x)
    {
        // Most objects under a spinner carry the side's name as a prefix, such as PlayerMachine or
        // OpponentResult, which keeps the two sides' parts apart.
        SpinnerScript spinner = Obj(name, parent, new Vector3(x, 0, 0)).AddComponent<SpinnerScript>();
        GameObject go = spinner.gameObject;
        spinner.currentUser = user;
        spinner.charId = charId;
        spinner.character = Fighter(go, name);
        // The machine is 100 units below the spinner and holds both the reels and the paylines, so
        // they share its origin.
        spinner.machine = Obj(name + "Machine", go, new Vector3(0, -100, 0));
        // Range(1, 5) yields indexes 1 to 5, so the array holds Reel1 to Reel5 in order, and index
        // 5 is the one marked last.
        spinner.reels = Enumerable.Range(1, 5).Select(i => Reel(spinner.machine, i)).ToArray();
        spinner.lineHandler = Lines(spinner.machine);
        spinner.txtResult = Text(go, name + "Result");
        // Zero scale hides the result text without deactivating it; it shows only once something
        // scales it up.
        spinner.txtResult.transform.localScale = Vector3.zero;
        // The digits are built in the order 100, 10, 1, so txtScore[0] is the hundreds digit. For
        // the player the names are PlayerScore100, PlayerScore10 and PlayerScore1, each starting
        // at "0".
        spinner.txtScore = new[] { 100, 10, 1 }.Select(digit => Text(go, name + "Score" + digit, "0")).ToArray();

        // The confidence bar gets a back reference to its spinner. Its fill sprite is stored both
        // as barSprite and, through its object, as hpBar. The shield, with the defense text under
        // it, is created with the false flag.
        ConfidenceBarScript confidence = Obj(name + "ConfidenceBar", go).AddComponent<ConfidenceBarScript>();
        confidence.parentSpinner = spinner;
        confidence.barSprite = Sprite(confidence.gameObject, name + "ConfidenceFill", "bar");
        confidence.hpBar = confidence.barSprite.gameObject;
        confidence.txtConfVal = Text(confidence.gameObject, name + "Confidence");
        confidence.defenseShield = Sprite(confidence.gameObject, name + "Shield", "shield", false).gameObject;
        confidence.txtDefenseVal = Text(confidence.defenseShield, name + "Defense");
        spinner.playerConfidenceBar = confidence;

        // The energy handler links to both the match controller and its spinner. It holds the
        // EnergyBarScript added to its own object, whose bar and value text are children there.
        EnergyBarHandler energy = Obj(name + "EnergyBar", go).AddComponent<EnergyBarHandler>();
        energy.gameplay = gameplay;
        energy.spinner = spinner;
        energy.energyBarUI = energy.gameObject.AddComponent<EnergyBarScript>();
        energy.energyBarUI.bar = Sprite(energy.gameObject, name + "EnergyFill", "energy_bar").gameObject;
        energy.energyBarUI.txtVal = Text(energy.gameObject, name + "Energy");
        // Punch and kick get their GPC ids as default sprite. The three item buttons pass null,
        // which makes them non-default and gives each a sprite for every attack id.
        energy.btnPunch = AttackButton(energy.gameObject, prefix + "Punch", "PUNCH", GPC.ID_PUNCH);
        energy.btnKick = AttackButton(energy.gameObject, prefix + "Kick", "KICK", GPC.ID_KICK);
        energy.btnAttackItems = Enumerable.Range(1, 3).Select(i => AttackButton(energy.gameObject, prefix + "Attack" + i, "", null)).ToArray();
        spinner.energyBarHandler = energy;
        return spinner;
    }

    /// <summary>
    /// The seven fighters, hidden until the spinner picks one; each is also its own animator.
    /// </summary>
    static CharacterHandler Fighter(GameObject parent, string name)
    {
        CharacterHandler handler = Obj(name + "Fighter", parent).AddComponent<CharacterHandler>();
        handler.characterParent = Obj("Characters", handler.gameObject);
        // Names run Character_01 to Character_07; the "Character_0" prefix fits only while the
        // count stays below ten.
        for (int i = 1; i <= 7; i++)
        {
            Sprite(handler.characterParent, "Character_0" + i, null, false).gameObject.AddComponent<tk2dSpriteAnimator>();
        }
        // The animator handler gets the same Characters object, so it works over the seven sprites
        // created above.
        handler.animatorHandler = handler.gameObject.AddComponent<CharacterAnimatorHandler>();
        handler.animatorHandler.characterAnimatorParent = handler.characterParent;
        return handler;
    }

    /// <summary>
    /// A reel named ReelN (its id is the last digit) with a hidden sprite for every id a reel can land on.
    /// </summary>
    static ReelScript Reel(GameObject machine, int index)
    {
        // x is (index - 3) * 60, so Reel1 to Reel5 sit at -120, -60, 0, 60 and 120 around the
        // machine's centre.
        ReelScript reel = Obj("Reel" + index, machine, new Vector3((index - 3) * 60, 0, 0)).AddComponent<ReelScript>();
        reel.isLast = index == 5;
        // Each reel has its own AudioSource for its stop sound, on the reel object itself.
        reel.stopSound = reel.gameObject.AddComponent<AudioSource>();
        reel.itemParent = Obj("Items", reel.gameObject);
        // One sprite per id in ItemCatalog.ReelItemIds, 21 in all, each named by its id and
        // created with the false flag. An id missing from that list has no sprite on any reel.
        foreach (string id in ItemCatalog.ReelItemIds)
        {
            Sprite(reel.itemParent, id, null, false);
        }
        return reel;
    }

    /// <summary>
    /// A line per row rule, over row points named 0..4 at the reels' cells.
    /// </summary>
    static LineDrawHandler Lines(GameObject machine)
    {
        LineDrawHandler handler = Obj("Paylines", machine).AddComponent<LineDrawHandler>();
        // Both arrays have three slots, one LineRenderer and one row of points per row. The Line
        // objects are created with the false flag.
        handler.lines = new LineRenderer[3];
        handler.lineRows = new GameObject[3];
        for (int row = 0; row < 3; row++)
        {
            handler.lines[row] = Obj("Line" + (row + 1), handler.gameObject, false).AddComponent<LineRenderer>();
            handler.lineRows[row] = Obj("Row" + (row + 1), handler.gameObject);
            for (int reel = 0; reel < 5; reel++)
            {
                // Point x is (reel - 2) * 60, so points 0 to 4 land at -120 to 120, the same x as
                // Reel1 to Reel5. y drops 60 per row, giving rows at 0, -60 and -120.
                Obj(reel.ToString(), handler.lineRows[row], new Vector3((reel - 2) * 60, -60 * row, 0));
            }
        }
        return handler;
    }

    /// <summary>
    /// An energy button: punch and kick show their default sprite, the item buttons start hidden.
    /// </summary>
    static eButtonScript AttackButton(GameObject parent, string name, string caption, string defaultSprite)
    {
        // The last argument to Button is whether a default sprite was given, the same test that
        // sets isDefaultItem.
        tk2dUIItem item = Button(parent, name, caption, null, null, defaultSprite != null);
        eButtonScript button = item.gameObject.AddComponent<eButtonScript>();
        button.btn = item;
        button.isDefaultItem = defaultSprite != null;
        button.defaultSpriteName = defaultSprite;
        button.baseButton = Sprite(item.gameObject, name + "Base", "button_base");
        button.txtCount = Text(item.gameObject, name + "Count");
        button.spriteParent = Obj(name + "Sprites", item.gameObject);
        // A default button gets only its own sprite. An item button gets all eight attack sprites,
        // each named by its id.
        foreach (string id in defaultSprite != null ? new[] { defaultSprite } : AttackIds)
        {
            Sprite(button.spriteParent, id);
        }
        return button;
    }

    /// <summary>
    /// The 3-2-1 countdown before the first ball.
    /// </summary>
    static GameObject Intro(GameObject root)
    {
        IntroAnimScript intro = Obj("IntroDialog", root).AddComponent<IntroAnimScript>();
        intro.txtCounter = Text(intro.gameObject, "IntroCounter");
        // Index 0 is the 3 and index 2 the 1. Each sprite is created with the false flag, and its
        // scale is zeroed below.
        intro.introSprites = new[] { 3, 2, 1 }.Select(n => Sprite(intro.gameObject, "Countdown" + n, null, false).gameObject).ToArray();
        foreach (GameObject sprite in intro.introSprites)
        {
            // Zero scale keeps each digit invisible even once active, until it is scaled up.
            sprite.transform.localScale = Vector3.zero;
        }
        return intro.gameObject;
    }

    /// <summary>
    /// The day and night stands that cross-fade at every over, with the over banner.
    /// </summary>
    static OverCompleteScript Stands(GameObject root)
    {
        OverCompleteScript over = Obj("Stands", root).AddComponent<OverCompleteScript>();
        // Builds DayStand1 and DayStand2, or NightStand1 and NightStand2. Stand 1 is opaque and
        // stand 2 has alpha 0, so each pair starts showing only its first stand. The lambda uses
        // over, which is assigned on the line above.
        Func<string, GameObject[]> stands = time => Enumerable.Range(1, 2).Select(i =>
        {
            tk2dSprite sprite = Sprite(over.gameObject, time + "Stand" + i);
            sprite.color = new Color(1, 1, 1, i == 1 ? 1 : 0);
            return sprite.gameObject;
        }).ToArray();
        over.StandsDay = stands("Day");
        over.StandsNight = stands("Night");
        over.blocker = Obj("OverBlocker", over.gameObject, false);
        over.blocker.AddComponent<Collider>();
        over.changeText = Text(over.gameObject, "OverChange", "CHANGE OVER", false).gameObject;
        return over;
    }

    /// <summary>
    /// An inactive dialog with its message and, when named, a button sending method to target.
    /// </summary>
    static GameObject Dialog(GameObject parent, string name, string message, string button = null, GameObject target = null, string method = null)
    {
        // The button, when asked for, always reads CONTINUE. The button parameter names the
        // object, not the caption.
        GameObject go = Obj(name, parent, false);
        Text(go, name + "Text", message);
        // Without a button name no button is created, and target and method go unused.
        if (button != null)
        {
            Button(go, button, "CONTINUE", target, method);
        }
        return go;
    }

    /// <summary>
    /// Builds the tutorial under the root and hands it the spin button, the player's punch and kick
    /// buttons, and the player's first attack item button. Each step dialog's CONTINUE button sends
    /// its method to the tutorial object itself. Each dialog is followed by its arrow, created with
    /// the false flag.
    /// </summary>
    static GameplayTutorialScript Tutorial(GameObject root, SlotsGameplayScript gameplay, EnergyBarHandler player)
    {
        GameplayTutorialScript tutorial = Obj("Tutorial", root).AddComponent<GameplayTutorialScript>();
        GameObject go = tutorial.gameObject;
        Func<string, GameObject> arrow = name => Sprite(go, name, "arrow", false).gameObject;
        tutorial.gameplayScript = gameplay;
        tutorial.btnSpin = gameplay.btnSpin;
        tutorial.btnPunch = player.btnPunch.btn;
        tutorial.btnKick = player.btnKick.btn;
        tutorial.btnBaseball = player.btnAttackItems[0].btn;
        // The fields keep their own names. punchScreen and punchArrow receive the run step,
        // kickScreen and kickArrow the out step, and bballScreen and bballArrow the booster step.
        tutorial.introScreen = Dialog(go, "TutorialIntro", "Welcome to the match! Spin to bowl and score runs.", "IntroContinue", go, "introContinue");
        tutorial.spinArrow = arrow("SpinArrow");
        tutorial.punchScreen = Dialog(go, "TutorialRun", "Three or more of a kind in a row score runs!", "RunContinue", go, "RunContinuePressed");
        tutorial.punchArrow = arrow("RunArrow");
        tutorial.kickScreen = Dialog(go, "TutorialOut", "A row of outs takes runs and confidence from your opponent!", "OutContinue", go, "OutContinuePressed");
        tutorial.kickArrow = arrow("OutArrow");
        tutorial.bballScreen = Dialog(go, "TutorialBooster", "Health boosts your confidence, and confidence multiplies your runs!", "BoosterContinue", go, "BoosterContinuePressed");
        tutorial.bballArrow = arrow("BoosterArrow");
        // The spin dialog gets no button; only its heading and message texts are created, without
        // text.
        tutorial.spinDialog = Obj("SpinDialog", go, false);
        tutorial.txtSpinHeading = Text(tutorial.spinDialog, "SpinHeading");
        tutorial.txtSpinMessage = Text(tutorial.spinDialog, "SpinMessage");
        tutorial.completeScreen = Dialog(go, "TutorialComplete", "Tutorial complete! You are ready for a real match.", "TutorialCompleteContinue", go, "OnTutorialCompleteContinue");
        return tutorial;
    }

    /// <summary>
    /// The result dialog with its one-time offer and level-up screen.
    /// </summary>
    static FailCompleteScript Result(GameObject root, GM_UITopBarController topBar)
    {
        // The whole result tree sits under FailComplete, created with the false flag. The panel is
        // also stored as result.components.
        FailCompleteScript result = Obj("FailComplete", root, false).AddComponent<FailCompleteScript>();
        GameObject panel = result.components = Obj("ResultPanel", result.gameObject);
        // The win, lose and draw dialogs have no button of their own. The Continue and Share
        // buttons sit on the panel beside them.
        result.winDialog = Dialog(panel, "WinDialog", "YOU WIN");
        result.loseDialog = Dialog(panel, "LoseDialog", "YOU LOSE");
        result.drawDialog = Dialog(panel, "DrawDialog", "DRAW");
        result.txtWin = Text(panel, "ResultWins");
        result.txtPos = Text(panel, "ResultPosition");
        result.txtCoins = Text(panel, "ResultCoins");
        result.btnContinue = Button(panel, "Continue", "CONTINUE");
        result.btnShare = Button(panel, "Share", "SHARE");
        result.winSound = Obj("WinSound", result.gameObject).AddComponent<AudioSource>();
        result.failSound = Obj("FailSound", result.gameObject).AddComponent<AudioSource>();
        result.topBar = topBar;
        // The level-up controller gets txtLevel through Set. The member is named as a string, so
        // the compiler does not catch a mismatch with the component's field.
        result.levelUpScreen = Obj("LevelUpScreen", result.gameObject, false).AddComponent<GM_UILevelUpScreenController>();
        result.levelUpScreen.Set("txtLevel", Text(result.levelUpScreen.gameObject, "LevelUpText"));

        // The offer lives under the result object, is created with the false flag, and gets the
        // same top bar as the result.
        OneTimeOfferScript offer = Obj("OneTimeOffer", result.gameObject, false).AddComponent<OneTimeOfferScript>();
        GameObject go = offer.gameObject;
        offer.topBar = topBar;
        offer.btnCross = Button(go, "OfferClose", "X");
        offer.btnBuy = Button(go, "OfferBuy", "BUY");
        offer.itemSprites = Obj("OfferItems", go);
        // One sprite per attack id, each named by its id and created with the false flag.
        foreach (string id in AttackIds)
        {
            Sprite(offer.itemSprites, id, null, false);
        }
        offer.txtItemName = Text(go, "OfferItemName");
        offer.txtDiscountPercent = Text(go, "OfferDiscount");
        offer.txtOriginalPrice = Text(go, "OfferOriginalPrice");
        offer.txtDiscountedPrice = Text(go, "OfferPrice");
        offer.txtDamage = Text(go, "OfferDamage");
        offer.boughtDialog = Dialog(go, "OfferBought", "PURCHASED!");
        // The warning dialog is built without Dialog's CONTINUE button. Two buttons are added
        // under it instead, both sending to the offer object: AVAIL calls OnAvailOffer and LEAVE
        // calls OnCloseOffer.
        offer.warningDialog = Dialog(go, "OfferWarning", "This offer will not come back. Leave it?");
        Button(offer.warningDialog, "OfferAvail", "AVAIL", go, "OnAvailOffer");
        Button(offer.warningDialog, "OfferLeave", "LEAVE", go, "OnCloseOffer");
        result.oneTimeOffer = offer;
        return result;
    }

    /// <summary>
    /// Builds a debug panel, created with the false flag, with a result text, both score texts and
    /// a PLAY AGAIN button; Build stores it as the controller's GOScript.
    /// </summary>
    static DebugGOScript DebugPanel(GameObject root)
    {
        DebugGOScript debug = Obj("DebugPanel", root, false).AddComponent<DebugGOScript>();
        debug.result = Text(debug.gameObject, "DebugResult");
        debug.yourScore = Text(debug.gameObject, "DebugYourScore");
        debug.opponentScore = Text(debug.gameObject, "DebugOpponentScore");
        debug.btnPlayAgain = Button(debug.gameObject, "PlayAgain", "PLAY AGAIN");
        return debug;
    }

    /// <summary>
    /// The bulbs around the board, named 0..11, running in sequence.
    /// </summary>
    static GameplayLightManager Lights(GameObject root)
    {
        GameplayLightManager manager = Obj("Lights", root).AddComponent<GameplayLightManager>();
        // The manager and its LightAnimScript share one object; lightScript is assigned and taken
        // as lights in one expression.
        LightAnimScript lights = manager.lightScript = manager.gameObject.AddComponent<LightAnimScript>();
        lights.lightParent = Obj("Bulbs", manager.gameObject);
        lights.currentAnim = LightAnimScript.AnimationType.Sequential;
        lights.tweenScale = 1.2f;
        for (int i = 0; i < 12; i++)
        {
            // Each bulb gets its own sprite animator; the names 0 to 11 come from the loop index.
            Obj(i.ToString(), lights.lightParent).AddComponent<tk2dSpriteAnimator>();
        }
        return manager;
    }

    /// <summary>
    /// Hits, floating texts, thrown items, the six flash and ball, the shot balls and the out banners.
    /// </summary>
    static void EyeCandy(GameObject root)
    {
        EyeCandyManager eye = Obj("EyeCandy", root).AddComponent<EyeCandyManager>();
        GameObject go = eye.gameObject;
        // points makes count transforms named name1 to namecount at (x + 20 i, 20 i). PowPoint
        // with x 200 gives (220, 20), (240, 40), (260, 60) and (280, 80).
        Func<string, int, float, Transform[]> points = (name, count, x) =>
            Enumerable.Range(1, count).Select(i => Obj(name + i, go, new Vector3(x + 20 * i, 20 * i, 0)).transform).ToArray();

        // Each prefab is created with the false flag under the manager. The pool sizes equal the
        // point counts: 4 for hits and 2 for texts.
        eye.powPrefab = Obj("Pow", go, false).AddComponent<PowAnimScript>();
        eye.powPrefab.Set("sprite", Sprite(eye.powPrefab.gameObject, "PowSprite", "pow"));
        eye.powTransforms = points("PowPoint", 4, 200);
        eye.powPoolSize = 4;
        eye.powDelay = 0.1f;
        eye.txtPrefab = Obj("TextEffect", go, false).AddComponent<TextEffectScript>();
        eye.txtPrefab.Set("txt", Text(eye.txtPrefab.gameObject, "EffectText"));
        eye.txtTransforms = points("TextPoint", 2, 220);
        eye.txtPoolSize = 2;
        eye.txtDelay = 0.1f;
        eye.throwItemPrefab = Obj("ThrowItem", go, false).AddComponent<ThrowItemScript>();
        eye.throwItemPrefab.Set("sprite", Sprite(eye.throwItemPrefab.gameObject, "ThrowSprite"));
        // Thrown items use these two points, 200 units to either side of the manager's origin.
        eye.start = Obj("ThrowStart", go, new Vector3(-200, 0, 0)).transform;
        eye.end = Obj("ThrowEnd", go, new Vector3(200, 0, 0)).transform;
        eye.tiPoolSize = 2;

        eye.flash = Obj("Flash", go, false);
        // The flash gets a plain Unity SpriteRenderer, not a tk2d sprite.
        eye.flash.AddComponent<SpriteRenderer>();
        eye.sixBall = Sprite(go, "SixBall", "ball", false).gameObject;
        eye.localBall = Sprite(go, "LocalBall", "ball", false).gameObject;
        eye.opBall = Sprite(go, "OpponentMissBall", "ball", false).gameObject;
        eye.playerBallScript = Ball(go, "PlayerBall", BallAnimationScript.AnimTag.Local);
        eye.opBallScript = Ball(go, "OpponentBall", BallAnimationScript.AnimTag.Opponent);
        eye.playerSixerSprite = Sprite(go, "PlayerSix", "six", false).gameObject;
        eye.opponentSixerSprite = Sprite(go, "OpponentSix", "six", false).gameObject;
        // outSprites[0] is the player's out banner and outSprites[1] the opponent's.
        eye.outSprites = new[] { Sprite(go, "PlayerOut", "out", false).gameObject, Sprite(go, "OpponentOut", "out", false).gameObject };
    }

    /// <summary>
    /// Creates a ball sprite with the false flag, adds an Animation component before the
    /// BallAnimationScript, and sets the script's tag to its side. The script is what Set hands
    /// back and what is returned.
    /// </summary>
    static BallAnimationScript Ball(GameObject parent, string name, BallAnimationScript.AnimTag tag)
    {
        GameObject go = Sprite(parent, name, "ball", false).gameObject;
        go.AddComponent<Animation>();
        return go.AddComponent<BallAnimationScript>().Set("tag", tag);
    }

    /// <summary>
    /// A sound per key the match plays, and one per attack animation.
    /// </summary>
    static void Sounds(GameObject root)
    {
        SoundManager sounds = Obj("SoundManager", root).AddComponent<SoundManager>();
        sounds.attackSounds = Obj("AttackSounds", sounds.gameObject);
        // Enum.GetValues returns the values sorted by value, and only those below Win are kept.
        // This relies on the attack animations having lower values than Win. Each kept value gets
        // an AudioSource child named by the value's name.
        foreach (GPC.CAnim attack in Enum.GetValues(typeof(GPC.CAnim)).Cast<GPC.CAnim>().Where(anim => anim < GPC.CAnim.Win))
        {
            Obj(attack.ToString(), sounds.attackSounds).AddComponent<AudioSource>();
        }
        // Then one child per SoundKeys entry, directly under the manager rather than under
        // AttackSounds.
        foreach (string key in SoundKeys)
        {
            Obj(key, sounds.gameObject).AddComponent<AudioSource>();
        }
    }
}
