using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attack items won on the reels, kept per item id until used from their buttons.
/// </summary>
public class AttackItemInventory
{
    private Dictionary<string, List<InventoryItemDO>> items = new Dictionary<string, List<InventoryItemDO>>();

    /// <summary>
    /// Quantity items add getItemQuantity(payLine) entries, AttackValue items one; each entry deals
    /// getUsageValue(payLine). A new id gets a button, a known one a new count.
    /// </summary>
    public void addItem(EnergyBarHandler handler, SlotItemDO item, int payLine)
    {
        List<InventoryItemDO> entries;
        bool isNew = !items.TryGetValue(item.itemId, out entries);
        if (isNew)
        {
            entries = new List<InventoryItemDO>();
            items[item.itemId] = entries;
        }

        int quantity = item.attackType == GPC.AttackItemType.Quantity ? (int)item.getItemQuantity(payLine) : 1;
        for (int i = 0; i < quantity; i++)
        {
            entries.Add(new InventoryItemDO(item.getUsageValue(payLine)));
        }

        if (isNew)
        {
            handler.addButtonUi(item, entries.Count);
        }
        else
        {
            handler.updateButtonUi(item, entries.Count);
        }
    }

    /// <summary>
    /// Takes the oldest entry of that item; the button goes away with the last one. Returns null when
    /// none is left.
    /// </summary>
    public InventoryItemDO useItem(EnergyBarHandler handler, SlotItemDO item)
    {
        List<InventoryItemDO> entries;
        if (!items.TryGetValue(item.itemId, out entries) || entries.Count == 0)
        {
            return null;
        }

        InventoryItemDO used = entries[0];
        entries.RemoveAt(0);

        if (entries.Count == 0)
        {
            items.Remove(item.itemId);
            handler.removeButtonUi(item);
        }
        else
        {
            handler.updateButtonUi(item, entries.Count);
        }
        return used;
    }

    public void printInventory()
    {
        foreach (KeyValuePair<string, List<InventoryItemDO>> pair in items)
        {
            Debug.Log("Inventory " + pair.Key + " x" + pair.Value.Count + (pair.Value.Count > 0 ? " " + pair.Value[0] : string.Empty));
        }
    }
}
