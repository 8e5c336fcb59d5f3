/*
 * Drives one character card. setup copies the display fields and id, and updateUI locks the card
 * below its unlock level, then picks the buy or select button and the price text from the item's
 * count. Selecting sends the equipped character to the server and, on success, updates the cached
 * selection and re-runs Start on every sibling so each card refreshes its label. Buying checks
 * coins locally, calls BuyWeapon, and on success unlocks the item, refreshes, selects it and
 * updates the cash display. Network failures show an error screen whose retry calls the same
 * method again.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerItemDO
{
    public string characterName;
    public string characterID;
    public int unlockLevel;
    public int confidence;
    public string strikeRate;
    public string battingStyle;
}

public class CricketSlots_CharacterUIHandler : MonoBehaviour
{
    [SerializeField]
    private string itemID;
    [SerializeField]
    private int unlockLevel;
    [SerializeField]
    private TextMesh Confidence;
    [SerializeField]
    private TextMesh StrikeRate;
    [SerializeField]
    private TextMesh BattingStyle;
    [SerializeField]
    private TextMesh price;
    [SerializeField]
    private GameObject selectButton;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private GameObject lockOverlay;
    [SerializeField]
    private TextMesh lockText;
    [SerializeField]
    private TextMesh nameText;

    private WeaponInfo infoCache;
    /// <summary>
    /// Set in updateUI; it stops OnSelectPressed from resending a character that is already
    /// equipped.
    /// </summary>
    private bool isSelected;

    /// <summary>
    /// Shows that character: its id drives ownership, price and selection too.
    /// </summary>
    public void setup(PlayerItemDO player)
    {
        itemID = player.characterID;
        Confidence.text = player.confidence.ToString();
        StrikeRate.text = player.strikeRate.ToString();
        BattingStyle.text = player.battingStyle;
        nameText.text = player.characterName;
        unlockLevel = player.unlockLevel;
        
        updateUI();
    }


    // Use this for initialization
    void Start()
    {
        updateUI();
    }

    private void updateUI()
    {
        // The lock overlay depends only on the player's XP level; the buttons below are still set
        // whichever branch runs.
        if (PreferenceManager.getXP_LEVEL() >= unlockLevel)
        {
            lockOverlay.SetActive(false);
        }
        else
        {
            lockOverlay.SetActive(true);
            lockText.text = "Unlocks at Level " + unlockLevel;
        }

        // infoCache is re-read on every refresh, and OnSelectPressed and OnBuyPressed use it for
        // the id, price and count.
        infoCache = Constants.GetItemInfo(itemID);

        if (infoCache.count > 0)
        {
            buyButton.SetActive(false);
            selectButton.SetActive(true);
            price.characterSize = 3f;
            // Only one card matches the global SelectedCharacter, so only that card reads
            // "Selected".
            isSelected = (Constants.SelectedCharacter.Equals(itemID));
            if (isSelected)
            {
                price.text = "Selected";
            }
            else
            {
               price.text = "Purchased";
            }
        }
        else
        {
            buyButton.SetActive(true);
            selectButton.SetActive(false);
            price.text = ((int)infoCache.buyingAmount).ToString();
        }
    }

    /// <summary>
    /// Does nothing unless the character is owned and not already selected.
    /// </summary>
    void OnSelectPressed()
    { 
         if (!isSelected && infoCache.count > 0)
        {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Select" + itemID);
            GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen("Saving");
            ServerCallHandler.UpdateEquippedCharacter(this, (int)infoCache.id, delegate(ServerConstants.ResponceStatusCodes code, string responce)
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        {
                            ServerCallHandler.PrintMessageInLog("Equip Success: " + responce);
                            Constants.CachedServerData_GangBO.selectedchracterId = (int)infoCache.id;
                            Constants.SelectedCharacter = itemID;
                            // Runs after SelectedCharacter changes, so every sibling card moves
                            // its "Selected" label to the new character.
                            ResetAllCharacters();
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Success");
                            break;
                        }
                    default:
                        ServerCallHandler.PrintMessageInLog("Network error: " + responce);
                        // The retry calls OnSelectPressed again, which shows the loading screen
                        // once more.
                        GenericMenus.GM_UIErrorScreenController.ShowErrorScreen(responce, () =>
                        {
                            OnSelectPressed();
                        });
                        break;
                }
                // The loading screen is hidden after either outcome.
                GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
            });
        }
    }

    void OnBuyPressed()
    {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Select" + itemID);
        // This is only a local check; the server can still refuse with StoreNotEnoughGold, which
        // is handled the same way as the else branch.
        if (Constants.getPlayerCoins() >= (int)infoCache.buyingAmount)
        {
            GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen("Purchasing");
            ServerCallHandler.BuyWeapon(this, (int)infoCache.id, delegate(ServerConstants.ResponceStatusCodes code, string responce, int id)
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        {
                            ServerCallHandler.PrintMessageInLog("Character Purchase Success: " + responce);
                            Constants.setIsItemUnLocked(infoCache.name);
                            // This runs before OnSelectPressed because it re-runs Start on this
                            // card too, which re-reads infoCache after setIsItemUnLocked. That
                            // lets the select guard see the new count.
                            ResetAllCharacters();
                            OnSelectPressed();
                            UnityEngine.Object.FindObjectOfType<GangWarSlotsUIRoot>().SendMessage("UpdateCash");
                            break;
                        }
                    case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
                        {
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Fail");
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "IAPStore");
                            GenericMenus.GM_UIRootController.ShowInAppScreen();
                            GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
                            break;
                        }
                    default:
                        ServerCallHandler.PrintMessageInLog("Network error: " + responce);
                        GenericMenus.GM_UIErrorScreenController.ShowErrorScreen(responce, () =>
                        {
                            OnBuyPressed();
                        });
                        GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
                        break;
                }
            });
        }
        else
        {
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Fail");
            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "IAPStore");
            GenericMenus.GM_UIRootController.ShowInAppScreen();
        }
    }

    /// <summary>
    /// Sends "Start" to every child of this card's parent, this card included, so all cards redo
    /// updateUI. DontRequireReceiver keeps children without a Start method from raising an error.
    /// </summary>
    private void ResetAllCharacters() //resetting all characters
    {
        Transform parentObj = this.transform.parent;
        for (int i = 0; i < parentObj.childCount; i++)
        {
            parentObj.GetChild(i).SendMessage("Start", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void setCharacterDetails()
    {
        Confidence.text = GPC.getCharacterHealth(itemID).ToString();
        StrikeRate.text = GPC.getPunchValue(itemID).ToString();
        BattingStyle.text = GPC.getKickValue(itemID).ToString();
    }
}
