/*
 * Pages a fixed row of slot widgets through the store's attack, defence or health items. Start
 * merges the three arrays into allItems and opens the first type, either at a fixed offset in the
 * tutorial or through the attack handler. Each type handler sets currentSelectedType and itemMin,
 * redraws through UpdateItemUI and highlights its button via the coroutine. The arrow handlers
 * move itemMin by one page of countToShow, which Start sets to the number of slot widgets.
 */
using System.Collections;
using UnityEngine;

public class GangWarSlotsStoreItemsController : MonoBehaviour
{
	[SerializeField] GangWarSlotsStoreController	storeHandler;
	[SerializeField] SlotItemDO[] 	attackItems;
	[SerializeField] SlotItemDO[] 	defenceItems;
	[SerializeField] SlotItemDO[] 	healthItems;
	SlotItemDO[] 	allItems;
	[SerializeField] GangWarSlotsItemHandler[]	itemsUI;
	[SerializeField] tk2dSprite[]	typeSprites;
	int itemMin = 0;
	GPC.ItemType currentSelectedType = GPC.ItemType.attack;
	int countToShow = 6;
	
	void Start () 
	{
		int totalCount = (attackItems.Length + defenceItems.Length + healthItems.Length);
		// to show all the items in a sequencial order, this should be done
		int startCount = 0;
		// allItems holds attack, then health, then defence items; it is shown only when
		// currentSelectedType is none of those three types.
		allItems = new SlotItemDO[totalCount];
		for (int i = 0; i < attackItems.Length; i++)
			allItems[startCount++] = attackItems[i];
		
		for (int i = 0; i < healthItems.Length; i ++)
			allItems[startCount++] = healthItems[i];
			
		for (int i = 0; i < defenceItems.Length; i ++)
			allItems[startCount++] = defenceItems[i];
			
		// One page is as many items as there are slot widgets, so the initial 6 is always replaced
		// here.
		countToShow = itemsUI.Length;
		if (GangWarSlots_TutorialUI.IsTutorialActive)
		{
			currentSelectedType = GPC.ItemType.attack;
			// The tutorial skips straight to attack item 6, which is the second page when there
			// are six slots, instead of using GetFirstNonPurchasedItem.
			itemMin = 6;
			UpdateItemUI();
			 
			StartCoroutine(resetAllSpritesAndSelectNew(1));
		}
		else
			onItemTypeAttackSelected();
	}
	
	void onLeftArrowPressed()
	{
		// Steps back one page and clamps at the first item; with 6 slots, itemMin 4 goes to -2 and
		// then to 0.
		itemMin -= countToShow; 
		if (itemMin < 0)
			itemMin = 0;
		UpdateItemUI();
	}
	
	void onRightArrowPressed()
	{
		// Moves forward only if the next page would start inside the list; with 6 slots and 14
		// items, itemMin goes 0, 6, 12 and then stays at 12.
		if (itemMin + countToShow < getSelectedTypeCount())
			itemMin += countToShow;
		UpdateItemUI();
	}
	
	int getSelectedTypeCount()
	{
		switch(currentSelectedType)
		{
		case GPC.ItemType.attack:
			return attackItems.Length;
		case GPC.ItemType.defense:
			return defenceItems.Length;
		case GPC.ItemType.health:
			return healthItems.Length;
		}
		return allItems.Length;
	}
	
	int GetFirstNonPurchasedItem()
	{
		SlotItemDO[] items = null;
		
		if (currentSelectedType == GPC.ItemType.attack)
			items = attackItems;
		else if (currentSelectedType == GPC.ItemType.defense)
			items = defenceItems;
		else if (currentSelectedType == GPC.ItemType.health)
			items = healthItems;
		else
			items = allItems;
		
		// Scans from index 1 and returns the index just before the first item whose owned count is
		// zero or less. With counts 1, 1, 0 it returns 1. Item 0 is never checked, and if no later
		// item is unowned the result is 0. The result becomes itemMin as it is, so a page can
		// start at any index, not only at a multiple of countToShow.
		for (int i = 1; i < items.Length; i++)
		{
			if (Constants.GetItemInfo(items[i].itemId).count <= 0)
				return i-1;
		}
		
		return 0;
	}

	public void UpdateItemUI()
	{
		SlotItemDO[] items = null;
		
		if (currentSelectedType == GPC.ItemType.attack)
			items = attackItems;
		else if (currentSelectedType == GPC.ItemType.defense)
			items = defenceItems;
		else if (currentSelectedType == GPC.ItemType.health)
			items = healthItems;
		else
			items = allItems;
		
		for (int i = 0; i < countToShow; i ++)
		{
			// Slot i shows item itemMin + i; slots past the end of the list are hidden.
			int itemIndex = itemMin + i;
			if (itemIndex < items.Length)
			{
				// The item named "Country Flag" is hidden while the cached gang has no country
				// (CountryID 0).
				if (items[itemIndex].optionalName.Equals("Country Flag") && Constants.CachedServerData_GangBO.CountryID==0)
				{
					itemsUI[i].gameObject.SetActive(false);
					continue;
				}
				else
				{
					itemsUI[i].gameObject.SetActive(true);
					itemsUI[i].SetupItem(items[itemIndex]);
				}
			}
			else
				itemsUI[i].gameObject.SetActive(false);
		}
	}
	
	void onItemTypeAttackSelected()
	{
		currentSelectedType = GPC.ItemType.attack;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		 
		// The argument is an index into typeSprites: attack uses 1, defence 0 and health 3.
		StartCoroutine(resetAllSpritesAndSelectNew(1));
	}
	
	void onItemTypeDefenceSelected()
	{
		currentSelectedType = GPC.ItemType.defense;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		 
		StartCoroutine(resetAllSpritesAndSelectNew(0));
	}
	
	void onItemTypeHealthSelected()
	{
		currentSelectedType = GPC.ItemType.health;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		 
		StartCoroutine(resetAllSpritesAndSelectNew(3));
	}
	
	/// <summary>
	/// Every type button is reset to its up sprite first; the selected one is set to down 0.1 s
	/// later, after storeHandler.itemTypeChanged has run, and after resetting again in case
	/// another type was tapped in between.
	/// </summary>
	IEnumerator resetAllSpritesAndSelectNew(int selected)
	{
		for (int i = 0; i < typeSprites.Length; i ++)
			typeSprites[i].SetSprite(typeSprites[i].GetComponent<tk2dButton>().buttonUpSprite);
			
		storeHandler.itemTypeChanged();
		yield return new WaitForSeconds(0.1f); 
		for (int i = 0; i < typeSprites.Length; i ++)
			typeSprites[i].SetSprite(typeSprites[i].GetComponent<tk2dButton>().buttonUpSprite);
		typeSprites[selected].SetSprite(typeSprites[selected].GetComponent<tk2dButton>().buttonDownSprite);
	}
}
