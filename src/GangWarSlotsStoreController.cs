/*
 * Runs the equip and purchase flow of the store. A click on an unlocked item arms the allowed
 * slots for its type and waits for onSlotSelected. A click on a locked item checks coins and buys
 * the item through the server. itemToUse carries the clicked item to onSlotSelected, so a slot
 * must be picked after an item click. slotEquipment is indexed by slot number minus one: indices
 * 0–3 are attack, 4–5 health and 6–7 defense.
 */
using UnityEngine;
using GenericMenus;

/// <summary>
/// The upgrade screen handler
/// </summary>
public class GangWarSlotsStoreController : MonoBehaviour
{
	
	[SerializeField]
	private GangWarSlotsStoreItemsController 	itemsController;
	[SerializeField]
	private TextMesh							message;
	[SerializeField]
	private tk2dSprite[]						slotEquipment;

	private SlotItemDO							itemToUse;

	private const string	MESSAGE_DEFAULT			= "Select an item to Purchase or Equip";
	private const string	MESSAGE_PURCHASING		= "Purchasing";
	private const string	MESSAGE_CHOOSE_SLOT		= "Select a slot to place item";
	private const string	MESSAGE_ALREADY_EQIPPED	= "Item already Equipped";


	void Start()
	{
		setSprites();
	}

	public void setSprites()
	{
		// Slot numbers are 1-based, so slot 5 fills index 4; health_1 shows the country flag once
		// CountryID is positive.
		foreach(slotsBo s in Constants.CachedServerData_Slots)
		{
			string spr = (s.Itemname.Equals("health_1") && Constants.CachedServerData_GangBO.CountryID>0)?"F"+Constants.CachedServerData_GangBO.CountryID:s.Itemname;
			slotEquipment[s.slot-1].SetSprite(spr);
		}
	}

	public void onItemClicked(SlotItemDO itemInfo)
	{
		bool isUnlocked = Constants.getIsItemUnLocked(itemInfo.itemId);
		int slot;
		bool isEquiped = Constants.getIsItemEquipped(itemInfo.itemId, out slot);

		// Stored before the branches, so that the slot and purchase paths both act on this item.
		itemToUse = itemInfo;

		if(isUnlocked)
		{
			if(isEquiped)
			{
				message.text = MESSAGE_ALREADY_EQIPPED;
			}
			else
			{
				message.text = MESSAGE_CHOOSE_SLOT;
				playScaleAnimation(itemInfo.type);
				GangWarSlots_TutorialUI.ActionPerformed();
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Equip" + itemInfo.type.ToString() + "Item" + itemInfo.itemId);
			}
		}
		else
		{
			message.text = MESSAGE_PURCHASING;
			WeaponInfo itemServerData = Constants.GetItemInfo(itemInfo.itemId);
			
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Purchase" + itemInfo.type.ToString() + "Item" + itemInfo.itemId);
			// The price is truncated to an int before comparing; short funds open the in-app
			// screen instead of calling the server.
			if(Constants.getPlayerCoins() >= (int)itemServerData.buyingAmount)
			{
				ItemPurchaseServerCall(itemServerData, itemInfo);
			}
			else
			{
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
				GM_UIRootController.ShowInAppScreen();
			}
		}
	}
	
	void ItemPurchaseServerCall(WeaponInfo itemServerData, SlotItemDO itemInfo)
	{
		GM_UILoadingScreenController.ShowLoadingScreen(MESSAGE_PURCHASING);
		if(GangWarSlots_TutorialUI.IsTutorialActive)
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "PurchaseAttackItemChainSaw");
		}
		
		// The loading screen opened above is hidden at the end of this callback in every case.
		ServerCallHandler.BuyWeapon(this, (int)itemServerData.id, (code, responce, id) => {
			switch(code) {
				case ServerConstants.ResponceStatusCodes.Success:
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseSuccess");

					ServerCallHandler.PrintMessageInLog("Purchase Success: " + responce);
					
					// On success, the item is unlocked, the list is refreshed and the matching
					// slots are armed, so the player can place the item right away.
					Constants.setIsItemUnLocked(itemServerData.name);
					
					message.text = MESSAGE_CHOOSE_SLOT;
					
					itemsController.UpdateItemUI();
					
					GangWarSlots_TutorialUI.ActionPerformed();
					
					playScaleAnimation(itemInfo.type);

					GameObject.FindObjectOfType<GangWarSlotsUIRoot>().SendMessage("UpdateCash");
					break;
				
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
					GM_UIRootController.ShowInAppScreen();
					break;
				
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + responce);
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
					// Retry re-runs the whole purchase, which opens a new loading screen.
					GM_UIErrorScreenController.ShowErrorScreen(responce, () => {ItemPurchaseServerCall(itemServerData, itemInfo);});
					break;
			}
			GM_UILoadingScreenController.HideLoadingScreen();
		});
	}
	
	public void itemTypeChanged()
	{
		message.text = MESSAGE_DEFAULT;
		resetSlotAnimation();
	}

	private void resetSlotAnimation()
	{
		for(int i = 0; i < slotEquipment.Length ; i++)
		{
			// The parent collider is disabled along with the animation, so only armed slots accept
			// taps.
			slotEquipment[i].GetComponent<ScaleAnimation>().enabled = false;
			slotEquipment[i].transform.parent.collider.enabled = false;
		}
	}

	private void playScaleAnimation(GPC.ItemType t)
	{
		resetSlotAnimation();
		
		// Energy items arm no slot.
		switch(t)
		{
			case GPC.ItemType.attack:
				
				for(int i = 0; i < 4 ; i++)
				{
					slotEquipment[i].GetComponent<ScaleAnimation>().enabled = true;
					slotEquipment[i].transform.parent.collider.enabled = true;
				}
				break;
				
			case GPC.ItemType.defense:
				
				for(int i = 6; i <= 7 ; i++)
				{
					slotEquipment[i].GetComponent<ScaleAnimation>().enabled = true;
					slotEquipment[i].transform.parent.collider.enabled = true;
				}
				break;
				
			case GPC.ItemType.health:
				
				for(int i = 4; i <= 5 ; i++)
				{
					slotEquipment[i].GetComponent<ScaleAnimation>().enabled = true;
					slotEquipment[i].transform.parent.collider.enabled = true;
				}
				break;
		}
	}

	public void onSlotSelected(int slot)
	{
		// Same flag substitution as setSprites: health_1 shows "F" plus the country ID.
		slotEquipment[slot-1].SetSprite(itemToUse.itemId.Equals("health_1") && Constants.CachedServerData_GangBO.CountryID>0?"F"+Constants.CachedServerData_GangBO.CountryID:itemToUse.itemId);
		
		if(GangWarSlots_TutorialUI.IsTutorialActive)
			{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SelectSlot");
		}
		
		Constants.setIsItemEquipped(itemToUse.itemId, slot);
		// Resets the message and disarms all slots, ending the placement.
		itemTypeChanged();
		
		GangWarSlots_TutorialUI.ActionPerformed();
		
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "EquipSuccess");
	}
}
