/*
 * Fills one store row from an item record plus its server weapon info: sprite, payout texts, name,
 * and either the price or a purchased state. SetupItem caches the record, so that onItemClicked
 * can hand the same record to the store controller. A count above zero counts as purchased.
 */
using UnityEngine;

public class GangWarSlotsItemHandler : MonoBehaviour {

	[SerializeField]
	private GangWarSlotsStoreController	storeHandler;
	[SerializeField]
	private tk2dSprite					item;
	[SerializeField]
	private tk2dSprite					coinContainer;
	[SerializeField]
	private tk2dSprite					background;

	[SerializeField]
	private TextMesh					cost;
	[SerializeField]
	private TextMesh					Name;
	[SerializeField]
	private TextMesh					pay3Val;
	[SerializeField]
	private TextMesh					pay4Val;
	[SerializeField]
	private TextMesh					pay5Val;

	private GPC.ItemType				type = GPC.ItemType.attack;
	private bool						isPurchased = false;
	private SlotItemDO 					cachedSelf;

	public void SetupItem(SlotItemDO itemInfo)
	{
			WeaponInfo weaponInfo = Constants.GetItemInfo(itemInfo.itemId);
			int buyingAmt = (int)weaponInfo.buyingAmount;
			isPurchased = weaponInfo.count > 0;
			cachedSelf = itemInfo;
			type = itemInfo.type;

			// The flag item uses the country sprite, so CountryID 12 selects "F12".
			if(itemInfo.optionalName.Equals("Country Flag"))
			{
				item.SetSprite("F" + Constants.CachedServerData_GangBO.CountryID);
			}
		else
				item.SetSprite (itemInfo.itemId);

			// Attack and defense items are labelled "Runs", and energy and health items "Conf";
			// any other type falls back to "Attack", so it is labelled "Runs".
			string conf = (getTypePostFix(type)=="Attack"||getTypePostFix(type)=="Def")?"Runs":"Conf";

			// usageValue needs at least three entries, and each is truncated: 4.7 shows as "4
			// Runs".
			pay3Val.text = ((int)itemInfo.usageValue[0]).ToString() + " "+conf;
			pay4Val.text = ((int)itemInfo.usageValue[1]).ToString() + " "+conf;
			pay5Val.text = ((int)itemInfo.usageValue[2]).ToString() + " "+conf;

			Name.text = itemInfo.optionalName;

			if(isPurchased) {

				background.SetSprite("info-purchased");

				cost.text = "PURCHASED";
				coinContainer.gameObject.SetActive(false);

			}else{

				background.SetSprite("info");
			
				cost.text = buyingAmt.ToString();
				coinContainer.gameObject.SetActive(true);
			}
	}

	private void onItemClicked()
	{
		storeHandler.onItemClicked(cachedSelf);
	}

	private string getTypePostFix(GPC.ItemType t)
	{
		switch(t) {
		case GPC.ItemType.attack:
				return "Attack";	
		case GPC.ItemType.defense:
				return "Def";
		case GPC.ItemType.energy:
				return "Energy";		
		case GPC.ItemType.health:
				return "Health";	
		}
		return "Attack";
	}
}
