/*
 * Fills one store card from a SlotItemDO and that item's info in Constants. The card shows the
 * first usage value, a type label and either its coin cost or "Purchased" with a green tint. A
 * click forwards the item cached by SetupItem to storeHandler, so SetupItem has to run before the
 * card can be clicked.
 */
using UnityEngine;

public class CricketSlotsPlayerHandler : MonoBehaviour
{
    [SerializeField]
    private GangWarSlotsStoreController storeHandler;
    [SerializeField]
    private tk2dSprite item;
    [SerializeField]
    private TextMesh cost;
    // Pay3
    [SerializeField]
    private TextMesh pay3Val;
    // Pay 4
    [SerializeField]
    private TextMesh pay4Val;
    // Pay5
    [SerializeField]
    private TextMesh pay5Val;

    private bool isPurchased = false;
    private GPC.ItemType type = GPC.ItemType.attack;
    private SlotItemDO cachedSelf;

    public void SetupItem(SlotItemDO itemInfo)
    {
        WeaponInfo infoCache = Constants.GetItemInfo(itemInfo.itemId);
        int cardItemCost = (int)infoCache.buyingAmount;
        // An item counts as purchased once its stored count is above zero.
        isPurchased = (infoCache.count > 0);
        cachedSelf = itemInfo;
        type = itemInfo.type;
        item.SetSprite(itemInfo.itemId);
        // Shows the first usage value, truncated toward zero by the int cast.
        pay4Val.text = ((int)itemInfo.usageValue[0]).ToString();
        pay5Val.text = getTypePostFix(type);
        if (isPurchased)
        {
            cost.text = "Purchased";
            GetComponent<tk2dSprite>().color = new Color(0.2745f, 1f, 0.471f);
        }
        else
        {
            cost.text = cardItemCost.ToString() + " Coins";
            GetComponent<tk2dSprite>().color = Color.white;
        }
    }

    private void onItemClicked()
    {
        storeHandler.onItemClicked(cachedSelf);
    }


    /// <summary>
    /// Maps the item type to its short label; any other value falls back to "Attack".
    /// </summary>
    private string getTypePostFix(GPC.ItemType t)
    {
        switch (t)
        {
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
