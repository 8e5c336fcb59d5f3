/*
 * Drives the end-of-match result screen and the one-time weapon offer that can follow it.
 * showFailComplete raises the persisted play count, pops the panel in with a tween and shows the
 * win, lose or draw dialog. When the tween ends, OnTweenComplete chooses between the offer and the
 * level-up screen, then refreshes the XP bar. OneTimeOfferScript buys the discounted weapon with
 * coins or, when coins are short, starts a coin pack purchase; after a successful buy it equips
 * the weapon and loads the main menu. GPC holds shared constants and statics, ItemManager resolves
 * item ids to configured entries, and LineDrawHandler traces patterns through a grid of points.
 */
using UnityEngine;
using System.Collections.Generic;
using GenericMenus;

public class FailCompleteScript : MonoBehaviour {

    /// <summary>
    /// Length in seconds of the pop-in tween. OnTweenComplete, and with it the Escape/Space exit in
    /// Update, waits this long after showFailComplete.
    /// </summary>
    private const float ANIM_TIME   = 0.5f;

    public tk2dUIItem btnContinue, btnShare;
    public GameObject components, winDialog, loseDialog, drawDialog;
    public AudioSource winSound, failSound;
    public TextMesh txtWin, txtPos, txtCoins;
    public OneTimeOfferScript oneTimeOffer;
    public GM_UILevelUpScreenController levelUpScreen;
    public GM_UITopBarController topBar;

    /// <summary>
    /// Set when the pop-in tween ends. Update ignores the exit keys until then, so the menu cannot
    /// be reloaded while the panel is still scaling in.
    /// </summary>
    private bool tweenComplete;

    public void showFailComplete(GPC.User userWon)  {

        // Starting from zero scale lets the LeanTween call below grow the panel to full size.
        // Activating the object afterwards also runs OnEnable, which attaches the button handlers.
        components.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);

        // PlayCount is kept in PlayerPrefs, so the count survives restarts; the ++ reads the
        // stored value and writes it back plus one. OnTweenComplete needs it to be at least 3
        // before the offer may open.
        GPC.PlayCount++;

        Debug.Log("********* PLAYCOUNT ***********\t" + GPC.PlayCount);

        topBar.UpdateCash();

        // easeOutBack overshoots slightly before settling at full size. OnTweenComplete runs once
        // the tween finishes.
        LeanTween.scale(components, Vector3.one, ANIM_TIME)
            .setEase(LeanTweenType.easeOutBack)
            .setOnComplete(OnTweenComplete);

        // Exactly one of the three dialogs opens per call. Each branch plays a sound and appends
        // the same three events with its own suffix.
        if (userWon == GPC.User.Local)  {

            winDialog.SetActive(true);

            Methods.playSound(winSound);

            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "YouWin", "EquipWeaponsDialogue");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "YouWin");

            GAEventLogger.LogDesignEvent("Level" + PreferenceManager.getXP_LEVEL() + ":Success");
        }
        else if (userWon == GPC.User.Opponent) {
            loseDialog.SetActive(true);

            Methods.playSound(failSound);

            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "YouLose", "EquipWeaponsDialogue");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "YouLose");

            GAEventLogger.LogDesignEvent("Level" + PreferenceManager.getXP_LEVEL() + ":Fail");
        }
        else if (userWon == GPC.User.None) {
            drawDialog.SetActive(true);

            // A draw reuses the win sound rather than the fail sound.
            Methods.playSound(winSound);

            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "YouDrew", "EquipWeaponsDialogue");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "YouDrew");

            GAEventLogger.LogDesignEvent("Level" + PreferenceManager.getXP_LEVEL() + ":Draw");
        }

        AdManager.ShowAdmonInterstitial();
        // Fills the three labels: wins from the cached gang data, the position as the fixed text
        // N/A, and the current coin total.
        setValues(Constants.CachedServerData_GangBO.warwons.ToString(), "N/A", Constants.getPlayerCoins().ToString());

    }

    /// <summary>
    /// Runs once per result screen, when the pop-in finishes. At most one of the offer and the
    /// level-up screen opens here. When the offer is chosen, ShouldShowLevelUp stays set for a
    /// later screen.
    /// </summary>
    private void OnTweenComplete() {

        tweenComplete = true;

        GM_UIConstants.UserLevelInfo userLevelInfo = GM_UIConstants.getUserLevelInfo();
        bool skipPromo = true;
        if(Constants.discountedWeaponInfo != null) {
            // The offer is skipped when the discounted weapon is already unlocked, or when there is
            // no discounted weapon for setItemDetail to show.
            skipPromo = Constants.getIsItemUnLocked(Constants.discountedWeaponInfo.name);            
        }

        // All five conditions must hold. The tutorial flag is only set further down in this
        // method, so the offer cannot open on the same screen that first marks the tutorial shown.
        if(!skipPromo  &&
            !PreferenceManager.getIsPromoShown() &&
			PreferenceManager.getGameTutorialShowin() && 
            Constants.shouldShowPromoWeapon &&
            GPC.PlayCount >= 3) 
        {

            // The shown flag is set and shouldShowPromoWeapon is cleared before the offer opens.
            // The check above therefore fails on the next result screen, even if the player closes
            // the offer without buying.
            PreferenceManager.setIsPromoShown();
            Constants.shouldShowPromoWeapon = false;

            oneTimeOffer.showOneTimeOffer();
        }
        else if (Constants.ShouldShowLevelUp)   {

            Constants.ShouldShowLevelUp = false;
            levelUpScreen.Show(userLevelInfo.USER_LEVEL, 2);

            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "level" + userLevelInfo.USER_LEVEL + "Success", "EquipWeaponsDialogue");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "level" + userLevelInfo.USER_LEVEL + "Success");
        }

        // On the first result screen after the tutorial, this records the tutorial step and marks
        // it shown. On later screens against the computer (Opponent_Gang_ID of -1, the same test
        // the share text uses), it sets is2ndWin once.
        if(!PreferenceManager.getGameTutorialShowin())   {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.GameplayTutorialFlow, "Youwin");
			PreferenceManager.setGameTutorialShown ();
        }
		else if (!PreferenceManager.is2ndWin && Constants.Opponent_Gang_ID == -1)	{
			PreferenceManager.is2ndWin = true;
		}

        // Progress within the current level as a fraction from 0 to 1; the float cast keeps the
        // division fractional. Example: min 100, max 300 and current 250 XP give 150 / 200 = 0.75.
        topBar.UpdateLevelUI(userLevelInfo.USER_LEVEL, (float)(userLevelInfo.USER_LEVEL_CURRENT_XP - userLevelInfo.USER_LEVEL_MIN_XP) / (userLevelInfo.USER_LEVEL_MAX_XP - userLevelInfo.USER_LEVEL_MIN_XP));

        AdManager.ShowPHContent("level_complete");
    }

    /// <summary>
    /// Handlers are attached only while the object is active and are removed in OnDisable, so
    /// repeated show and hide cycles never attach a second copy.
    /// </summary>
    private void OnEnable() {
        btnContinue.OnClick += OnContinueClicked;
        btnShare.OnClick += OnShareClicked;
    }

    private void OnDisable() {
        btnContinue.OnClick -= OnContinueClicked;
        btnShare.OnClick -= OnShareClicked;
    }

    /// <summary>
    /// Unlike the Escape/Space exit in Update, this path appends the Continue events and sets
    /// isComingFromGameplay before loading the main menu.
    /// </summary>
    private void OnContinueClicked() {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "Continue", "EquipWeaponsDialogue");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Continue");

        // reset clears only GPC.isGameOver; the other statics carry over into the next match.
        GPC.reset();
        Constants.isComingFromGameplay = true;
        // The scene is loaded by the enum member's name, so a scene named exactly MainMenu must be
        // in the build.
        Application.LoadLevel(GPC.SceneName.MainMenu.ToString());
    }

    /// <summary>
    /// Unused fields are passed as empty strings. FBShare takes all ten values by position, so the
    /// argument order must match its parameter list.
    /// </summary>
    private void OnShareClicked() {

        string url = string.Empty;

        string actionlinkurl = "https://play.google.com/store/apps/details?id=com.example.gangsters.slot.casino";
        string actionlinktext = "Gangsters Slot Casino Game";

        string socialtitle = string.Empty;
        // An Opponent_Gang_ID of -1 names the opponent Computer; any other id uses the gang name
        // from Opponent_Data.
        string socialdescription = "I just defeated " + (Constants.Opponent_Gang_ID == -1 ? "Computer" : Constants.Opponent_Data.objGang.name) + ".";
        string socialsite = string.Empty;

        string fbcaption = string.Empty;
        string fbtitle = "Gangsters Slot Casino Game";
        string fblink = "https://play.google.com/store/apps/details?id=com.example.gangsters.slot.casino";
        string fbName = string.Empty;


        FacebookShare.Instance.FBShare(url, actionlinkurl, actionlinktext, socialtitle, socialdescription, socialsite, fbcaption, fbtitle, fblink, fbName);
    }

    private void setValues(string pWins, string pPos, string pCoins) {
        txtWin.text = pWins;
        txtPos.text = pPos;
        txtCoins.text = pCoins;
    }

    /// <summary>
    /// Escape and Space work as a quick exit to the main menu, but only after the tween. GetKeyUp
    /// fires on the frame the key is released.
    /// </summary>
    private void Update() {
        if(tweenComplete)   {
            if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Space)) {
                GPC.reset();
                Application.LoadLevel(GPC.SceneName.MainMenu.ToString());
            }
        }
    }

}
/// <summary>
/// Static constants, lookup tables and mutable flags shared between the match scripts; none of it
/// belongs to an instance.
/// </summary>
public class GPC {

    public static bool isDebugMode = false;

    public const int    NO_PATTERN_FOUND    = -404;

    public enum SceneName {
        SlotsGameplay, MainMenu
    }
    

    public enum Effects {
        POW
    }

    public const string ID_PUNCH = "punch";
    public const string ID_KICK = "kick";
    public const string ID_DYNAMIC = "dynamic";

    public const string ID_ITEM1 = "item1";
    public const string ID_ITEM2 = "item2";
    public const string ID_ITEM3 = "item3";

    public const float MAX_ENERGY   = 30;
    public const int COIN_REWARD    = 2;

    public const float AI_SEED_RANDOM       = 5f;
    public const float AI_SEED_GREEDY       = 1f;
    public const float AI_SEED_INTELLIGENT  = 3f;

    public static int TUTORIAL_STEP_NUMBER = 0;

    public enum User {
        Local, Opponent, None
    }

    public enum CAnim {
        Kick, Punch, Baseball, Knuckle, Revolver,
        M4, Grenade, Mace, Knife, Launcher, Axe,
        Brick, Chainsaw, Crossbow, Dynamite,
        Hammer, Helmet, Hockey, Molotov, Shuriken,
        Win, Die, Idle, Six, Tip
    }

    public static bool isGameOver;
    /// <summary>
    /// These ids follow the type_number form that ItemManager.getItemType sorts by substring.
    /// </summary>
    public static List<string> DUMMY_LIST = new List<string>() { "attack_1", "attack_2", "attack_3", "attack_4", "defense_1", "defense_2", "health_1", "health_2" };

    public static bool inAppShowing = false;

    public static string K_PlayCount = "PlayCount";
    /// <summary>
    /// Every read and write goes to PlayerPrefs under K_PlayCount. A read returns 0 when no value
    /// has been saved.
    /// </summary>
    public static int PlayCount {
        get { return PlayerPrefs.GetInt(K_PlayCount, 0); }
        set { PlayerPrefs.SetInt(K_PlayCount, value); }
    }

    public enum EnergyConsumption {
        Fifteen = 15, TwentyOne = 21, TwentyEight = 28
    }

    public const float PunchEnergyConsuption = 2f;
    public const float KickEnergyConsuption = 2f;

	public static Color NightColor = new Color(150f/255f, 150f/255f, 150f/255f);
    /// <summary>
    /// Clears only isGameOver. Each shown return to the main menu calls it first.
    /// </summary>
    public static void reset() {
        isGameOver = false;
    }

    public static bool isOpponent(SpinnerScript spinner)    {
        return spinner.currentUser == User.Opponent;
    }

    /// <summary>
    /// Base health per character id. An unknown id matches no case and returns 0, as it does in the
    /// punch and kick tables below.
    /// </summary>
    public static float getCharacterHealth(string charId)   {

        float health = 0.0f;

        switch(charId)  {

            case "Character_01":
                health = 35f;
            break;

            case "Character_02":
                health = 50f;
                break;

            case "Character_03":
                health = 70f;
                break;

            case "Character_04":
                health = 80f;
                break;

        }
        return health;
    }

    public static float getPunchValue(string charId)    {

        float punchValue = 0.0f;

        switch (charId) {

            case "Character_01":
                punchValue = 5f;
                break;

            case "Character_02":
                punchValue = 3f;
                break;

            case "Character_03":
                punchValue = 3f;
                break;

            case "Character_04":
                punchValue = 3f;
                break;

        }
        return punchValue;
    }

    /// <summary>
    /// Character_01 is the only id whose punch (5) beats its kick (3); the other three ids punch
    /// for 3 and kick for 5 or 6.
    /// </summary>
    public static float getKickValue(string charId)   {

        float kickValue = 0.0f;

        switch (charId) {

            case "Character_01":
                kickValue = 3f;
                break;

            case "Character_02":
                kickValue = 5f;
                break;

            case "Character_03":
                kickValue = 6f;
                break;

            case "Character_04":
                kickValue = 6f;
                break;

        }
        return kickValue;
    }

    public const string T_GAMEPLAY = "Gameplay";

    /// <summary>
    /// The member names matter: ItemManager turns them into strings with ToString and sorts item
    /// ids by substring, so renaming a member changes which ids resolve. The explicit numbers keep
    /// each value fixed whatever the member order.
    /// </summary>
    public enum ItemType {
        attack = 14, defense = 15, health = 13, energy = 1, coin = 2, none = -1, surprise_run = 10, surprise_out = 11
    }

    public enum AttackItemType    {
        Automatic, Quantity, AttackValue, None
    }

}
/// <summary>
/// Holds one damage value; the Damage property and ToString read the same public field.
/// </summary>
public class InventoryItemDO {

    public float damage;

    public InventoryItemDO(float pDamage) {
        damage = pDamage;
    }

    public float Damage {
        get {
            return damage;
        }
    }

    public override string ToString() {
        return "Damage : " + Damage;
    }

}

[System.Serializable]
public class ItemManager : MonoBehaviour
{

    /// <summary>
    /// These lists are filled in the Inspector. getTypeList and getItem choose one of them by
    /// ItemType.
    /// </summary>
    public List<SlotItemDO> attack;
    public List<SlotItemDO> defense;
    public List<SlotItemDO> health;
    public List<SlotItemDO> energy;
    public List<SlotItemDO> coin;
    public List<SlotItemDO> surpriseAttack;
    public List<SlotItemDO> surpriseDefense;

    public static ItemManager Instance { get; private set; }

    /// <summary>
    /// The most recent Awake sets Instance. DontDestroyOnLoad keeps this object alive across the
    /// scene loads made with Application.LoadLevel.
    /// </summary>
    private void Awake() {
        Instance = this;

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns the configured list itself, not a copy, so a caller that changes it changes the
    /// manager's data. none and any unmatched value give null.
    /// </summary>
    public List<SlotItemDO> getTypeList(GPC.ItemType itemType) {
        switch(itemType) {
            case GPC.ItemType.attack:
                return attack;
            case GPC.ItemType.defense:
                return defense;
            case GPC.ItemType.health:
                return health;
            case GPC.ItemType.energy:
                return energy;
            case GPC.ItemType.coin:
                return coin;
            case GPC.ItemType.surprise_run:
                return surpriseAttack;
            case GPC.ItemType.surprise_out:
                return surpriseDefense;
        }

        return null;
    }

    /// <summary>
    /// Two steps: getItemType picks a list from a substring of id, then Find returns the first
    /// entry whose itemId equals id exactly, or null. Example: "defense_2" fails the attack check,
    /// matches defense, and is then searched for in the defense list.
    /// </summary>
    public SlotItemDO getItem(string id) {
        GPC.ItemType type = getItemType(id);

        switch (type) {
            case GPC.ItemType.attack:
                return attack.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.defense:
                return defense.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.health:
                return health.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.energy:
                return energy.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.coin:
                return coin.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.surprise_run:
                return surpriseAttack.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.surprise_out:
                return surpriseDefense.Find(i => i.itemId.Equals(id));
			// Reached for none, which getItemType returns when id contains no type name.
			default     : return null;
        }
    }

    /// <summary>
    /// The checks run in order and the first type name found anywhere in id wins, so an id that
    /// contains both attack and coin counts as attack. id must not be null, since Contains is
    /// called on it.
    /// </summary>
    private GPC.ItemType getItemType(string id)    {

		if(id.Contains(GPC.ItemType.attack.ToString()))	{
            return GPC.ItemType.attack;
        }
		else if(id.Contains(GPC.ItemType.defense.ToString())) {
            return GPC.ItemType.defense;
        }
        else if(id.Contains(GPC.ItemType.health.ToString())) {
            return GPC.ItemType.health;
        }
        else if(id.Contains(GPC.ItemType.energy.ToString())) {
            return GPC.ItemType.energy;
        }
        else if(id.Contains(GPC.ItemType.coin.ToString())) {
            return GPC.ItemType.coin;
        }
        else if(id.Contains(GPC.ItemType.surprise_run.ToString())) {
            return GPC.ItemType.surprise_run;
        }
        else if(id.Contains(GPC.ItemType.surprise_out.ToString())) {
            return GPC.ItemType.surprise_out;
        }

        return GPC.ItemType.none;
    }

}

/// <summary>
/// Draws patterns with one LineRenderer per line, using points taken from a fixed 3 by 5 grid of
/// child objects.
/// </summary>
public class LineDrawHandler : MonoBehaviour {
    private const float     LINE_POINTS         = 5f;

    public LineRenderer[] lines;
    public GameObject[] lineRows;

    private GameObject[,] linePointGrid;

    private void Awake()    {
        // Sized for 3 rows of 5 points. More rows in lineRows, or more children in a row, would
        // index past the array.
        linePointGrid = new GameObject[3, 5];
        savePoints();
    }

    private void savePoints()   {

        for (int i = 0; i < lineRows.Length; ++i) {
            for (int j = 0; j < lineRows[i].transform.childCount; ++j)  {
                // Children are found by name, so each row needs children named 0, 1, 2 and so on
                // up to its child count minus one. A missing name returns null, and the
                // .gameObject access then fails.
                linePointGrid[i, j] = lineRows[i].transform.FindChild((j).ToString()).gameObject;
            }
        }

    }


    /// <summary>
    /// rowId is one-based, as the rowId-1 indexing shows. Each pattern step is a row and column
    /// pair into linePointGrid; the pair {1, 0} puts that vertex on the point named 0 under the
    /// second row.
    /// </summary>
    public void drawLine(int rowId, int patternId)  {
        
        int linePointLength = Patterns.Pat5[patternId].Length;

        // The vertex count is set first because SetPosition only accepts indices below it.
        lines[rowId-1].SetVertexCount(linePointLength);
        lines[rowId-1].gameObject.SetActive(true);

        int[][] pattern = Patterns.Pat5[patternId];
        for (int i = 0; i < linePointLength; ++i)  {
            Vector3 pt = linePointGrid[pattern[i][0], pattern[i][1]].transform.position;
            lines[rowId-1].SetPosition(i, pt);
        }

    }

    /// <summary>
    /// Hides every line without clearing its vertices; drawLine rewrites them on the next use.
    /// </summary>
    public void disableLines()  {
        for (int i = 0; i < lines.Length; ++i)  {
            lines[i].gameObject.SetActive(false);
        }
    }

}

/// <summary>
/// Pairs an item id with its match count; both values are fixed at construction.
/// </summary>
public class MatchFoundDO {

    private string id;
    private int matchCount;

    public MatchFoundDO(string pId, int pCount) {
        id = pId;
        matchCount = pCount;
    }

    public string ItemId {
        get {
            return id;
        }
    }

    public int Count {
        get {
            return matchCount;
        }
    }

}

/// <summary>
/// Shows the discounted weapon offer and buys it, either directly with coins or after a coin pack
/// purchase.
/// </summary>
public class OneTimeOfferScript : MonoBehaviour {

    private const float TWEEN_TIME = 0.5f;

    public tk2dUIItem btnCross, btnBuy;

    public GameObject itemSprites, boughtDialog, warningDialog;
    public TextMesh txtItemName, txtDiscountPercent, txtOriginalPrice, txtDiscountedPrice, txtDamage;

    public GM_UITopBarController topBar;

    /// <summary>
    /// Resets the offer event flow so that each showing starts a fresh sequence, then pops the
    /// dialog in from zero scale and fills its fields. Constants.discountedWeaponInfo must be set
    /// first; OnTweenComplete only calls this when it is.
    /// </summary>
    public void showOneTimeOffer()  {
        GAEventLogger.ResetEventFlow(ref GAEventLogger.OneTimeOfferFlow);

        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "OneTimeOfferDialogue");

        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);


        LeanTween.scale(gameObject, Vector3.one, TWEEN_TIME)
            .setEase(LeanTweenType.easeOutBack);


        setItemDetail();
    }

    private void OnEnable() {
        btnCross.OnClick += OnCrossClicked;
        btnBuy.OnClick   += OnBuyClicked;
    }

    private void OnDisable() {
        btnCross.OnClick -= OnCrossClicked;
        btnBuy.OnClick   -= OnBuyClicked;
    }

    /// <summary>
    /// Needs three things to exist: discountedWeaponInfo, an ItemManager entry with the same id,
    /// and a child of itemSprites with exactly that name. Only the matching sprite is activated;
    /// other children keep their current state.
    /// </summary>
    public void setItemDetail() {

        string itemName = Constants.discountedWeaponInfo.name;

        SlotItemDO item = ItemManager.Instance.getItem(itemName);
        txtItemName.text = item.optionalName;

        GameObject childItem = itemSprites.transform.FindChild(itemName).gameObject;
        childItem.SetActive(true);

        txtDiscountPercent.text = Constants.discountedWeaponInfo.discount + "%";
        txtOriginalPrice.text = Constants.discountedWeaponInfo.buyingAmount.ToString();
        txtDiscountedPrice.text = Constants.discountedWeaponInfo.discountedbuyingAmount.ToString();

		txtDamage.text = ItemManager.Instance.getItem(itemName).getUsageValue(-1).ToString() + " ATTACK";

        Methods.scaleUpDownContinuous(txtDiscountPercent.gameObject, 1.25f, 0.25f, null);
        Methods.scaleUpDownContinuous(txtDiscountedPrice.gameObject, 1.25f, 0.25f, null);
    }

    /// <summary>
    /// Closing does not hide the offer; it opens the warning dialog instead.
    /// </summary>
    private void OnCrossClicked() {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Close");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "AvailDialogue");

        warningDialog.SetActive(true);
    }

    /// <summary>
    /// With enough coins for the discounted price, the purchase goes straight to the server.
    /// Otherwise the first coin pack that covers the gap is bought. Example: 40 coins, a price of
    /// 100 and packs of 50 then 100 give 40 + 50 = 90, which falls short, and 40 + 100 = 140, so
    /// index 1 is bought. If no pack reaches the price, no purchase starts.
    /// </summary>
    private void OnBuyClicked() {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Yes");

        if(Constants.getPlayerCoins() >= (int)(Constants.discountedWeaponInfo.discountedbuyingAmount)) {
            ItemPurchaseServerCall(Constants.discountedWeaponInfo, null);
        }
        else {
            for (int i = 0; i < InAppHandler.CoinsQuantityArray.Length; ++i) {
                if (Constants.getPlayerCoins() + InAppHandler.CoinsQuantityArray[i] >= (int)(Constants.discountedWeaponInfo.discountedbuyingAmount)) {
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Coin" + InAppHandler.CoinsQuantityArray[i]);
                    // InAppIDArray is indexed alongside CoinsQuantityArray, so both arrays must
                    // list the packs in the same order.
                    InAppHandler.purchaseProduct(InAppHandler.InAppIDArray[i]);
                    break;
                }
            }
            // The handler removes itself when the cancel arrives, so presses never pile it up.
            InAppHandler.InAppCanceled += OnInAppCanceled;
        }
    }

    /// <summary>
    /// When a store purchase is cancelled, this opens the top bar's in-app store instead and sets
    /// GPC.inAppShowing.
    /// </summary>
    private void OnInAppCanceled() {
        InAppHandler.InAppCanceled -= OnInAppCanceled;
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Fail");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "IAPStore");
        topBar.onTopBarInappPressed();
        GPC.inAppShowing = true;
    }

    /// <summary>
    /// Removes a subscription still in place if the object is destroyed before any cancel arrives,
    /// so the static event does not call into a destroyed object.
    /// </summary>
    private void OnDestroy() {
        InAppHandler.InAppCanceled -= OnInAppCanceled;
    }

    /// <summary>
    /// itemInfo is only passed along on a retry. Every response branch ends by hiding the loading
    /// screen shown here.
    /// </summary>
    private void ItemPurchaseServerCall(WeaponInfo itemServerData, SlotItemDO itemInfo) {
        GM_UILoadingScreenController.ShowLoadingScreen("Purchasing");

        ServerCallHandler.BuyWeapon(this, (int)itemServerData.id, 1, (code, responce, id) => {
            switch (code) {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Purchase Success: " + responce);
                    // Local state changes only after the server reports success.
                    Constants.setIsItemUnLocked(itemServerData.name);
                    Constants.hasBoughtWithPromo = true;
                    topBar.UpdateCash();

                    boughtDialog.SetActive(true);
                    OnPromoItemPurchased(itemServerData);

                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "PurchaseSuccess");
                    break;
                // The server refused for lack of gold. The same pack search as in OnBuyClicked
                // runs here, but against the undiscounted buyingAmount.
                case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
                    ServerCallHandler.PrintMessageInLog("Fail to buy: " + responce);

                    for (int i = 0; i < InAppHandler.CoinsQuantityArray.Length; ++i) {
                        if(Constants.getPlayerCoins() + InAppHandler.CoinsQuantityArray[i] >= (int)(Constants.discountedWeaponInfo.buyingAmount)) {
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Coin" + InAppHandler.CoinsQuantityArray[i]);
                            InAppHandler.purchaseProduct(InAppHandler.InAppIDArray[i]);
                            break;
                        }
                    }               
                    InAppHandler.InAppCanceled += OnInAppCanceled;
                    break;
                // Any other code shows the error screen with a retry that repeats the whole call,
                // including showing the loading screen again.
                default:
                    ServerCallHandler.PrintMessageInLog("Network error: " + responce);
                    GM_UIErrorScreenController.ShowErrorScreen(responce, () => {
                        ItemPurchaseServerCall(itemServerData, itemInfo);
                    });
                    break;
            }

            // Runs after every branch, including the one that only offers a retry, so the loading
            // screen is hidden while the error screen is up.
            GM_UILoadingScreenController.HideLoadingScreen();
        });
    }

    /// <summary>
    /// The same exit as the result screen's Continue button, without the events.
    /// </summary>
    private void gotoMenu() {
        GPC.reset();
        Constants.isComingFromGameplay = true;
        Application.LoadLevel(GPC.SceneName.MainMenu.ToString());
    }

    //warning dialog ok
    private void OnAvailOffer() {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Yes");
        warningDialog.SetActive(false);
    }

    //warning dialog close
    private void OnCloseOffer() {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "No");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses the equip slot: among slots 1 to 4, the one holding the lowest item id below the
    /// bought item's id, or slot 1 if there is none. Example: with a new id of 12, slot 2 holding 7
    /// and slot 3 holding 4, the scan takes slot 2 and then slot 3, ending on 3.
    /// </summary>
    private void OnPromoItemPurchased(WeaponInfo itemInfo) {
		int slot = 1; // default buy in the first slot
		int lowestItemId = (int)itemInfo.id;

		foreach (slotsBo data in Constants.CachedServerData_Slots) 	{
			if (data.slot != -1 && data.itemId < lowestItemId && data.slot >= 1 && data.slot <= 4) 	{
				slot = data.slot;
				lowestItemId = data.itemId;
			}
		}

        Constants.setIsItemEquipped(itemInfo.name, slot);

        // Success and failure both go to the main menu; a failed slot update is only logged.
        ServerCallHandler.UpdateEquippedSlots(this, Constants.CachedServerData_Slots, (code, message) => {
            switch (code) {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Equip Success: " + message);
                    gotoMenu();
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("Error: " + message);
                    gotoMenu();
                    break;
            }
        });
    }
}
